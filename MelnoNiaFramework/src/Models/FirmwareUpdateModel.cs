/*
 * Pairs a firmware file path with a list of device credentials, both empty by default.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Models
{
    public class FirmwareUpdateModel
    {
        public string FirmwarePath { get; set; } = string.Empty;
        public List<DeviceCredentialModel> Credentials { get; set; } = new List<DeviceCredentialModel>();
    }
}
