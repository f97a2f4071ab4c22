/*
 * Carries a device id, credentials and a name-to-object parameter dictionary, all initialised
 * non-null so callers can fill them directly.
 */
namespace Solstice.Common.Models
{
    using MelnoNia.Framework.Models;
    using System.Collections.Generic;

    public class LaunchRequestModel
    {
        public string DeviceId { get; set; } = string.Empty;
        public CredentialsModel credentials { get; set; } = new CredentialsModel();
        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();
    }
}
