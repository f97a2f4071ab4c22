/*
 * Data shapes that group devices first by type and then by version. Each version entry lists its
 * devices as strings, and every string and list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Solstice.Common.Models
{
    public class GenericUpdatabilityDeviceModel
    {
        public string DeviceType { get; set; } = string.Empty;
        public List<GenericUpdatabilityUpgradeDeviceModel> Devices { get; set; } = new List<GenericUpdatabilityUpgradeDeviceModel>();
    }

    public class GenericUpdatabilityUpgradeDeviceModel
    {
        public string Version { get; set; } = string.Empty;
        public List<string> Devices { get; set; } = new List<string>();
    }
}
