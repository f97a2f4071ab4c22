/*
 * Data shape with a Protect flag, credentials and a free-form string-keyed field map; the
 * credentials object and the map start non-null.
 */
using System.Collections.Generic;
using MelnoNia.Framework.Models;

namespace Solstice.Common.Models
{
    public class UpdateDeviceProtectionModel
    {
        public bool Protect { get; set; }
        public CredentialsModel Credentials { get; set; } = new CredentialsModel();
        public Dictionary<string, object> Fields { get; set; } = new Dictionary<string, object>();
    }
}
