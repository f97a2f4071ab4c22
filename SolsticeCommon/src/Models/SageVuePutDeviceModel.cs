namespace Solstice.Common.Models
{
    using MelnoNia.Framework.Models;
    using System.Collections.Generic;

    public class GenericPutDeviceModel
    {
        public string DeviceType { get; set; } = string.Empty;

        // this is an any object - nothing strict - we need to mirror the SetAggregateModel used by devices
        // for eDeviceType.Tesira it is DeviceCredentialModel.
        public Dictionary<string, object> Properties = new Dictionary<string, object>();
    }

    public class GenericPutFirmwareModel
    {
        /// <summary>
        /// All devices are updated with the single firmware file named by FirmwarePath.
        /// </summary>
        public List<DeviceCredentialModel> Devices { get; set; } = new List<DeviceCredentialModel>();
        public string FirmwarePath { get; set; } = string.Empty;
    }

    public class GenericDeviceTaskModel
    {
        public string DeviceType { get; set; } = string.Empty;
        /// <summary>
        /// These are task names for one device type, taken as plain strings.
        /// </summary>
        public List<string> Actions { get; set; } = new List<string>();
    }
}
