using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class DeviceProfilePackage
    {
        public DeviceProfileModel DeviceProfile { get; set; }
    }

    public class DeviceSettingModel
    {
        public string TypeName { get; set; } = string.Empty;

        public int Type { get; set; }

        public int ElementNumber { get; set; }

        public object Value { get; set; }

        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// A string, not a bool; its accepted values are set elsewhere.
        /// </summary>
        public string IncludeInProfile { get; set; } = string.Empty;

        /// <summary>
        /// Getter only; Newtonsoft fills the existing list in place, so nested settings still bind.
        /// </summary>
        public List<DeviceSettingModel> Settings { get; } = new List<DeviceSettingModel>();
    }

    /// <summary>
    /// A named set of device settings that can be applied to devices of one profile type.
    /// </summary>
    public class DeviceProfileModel
    {
        /// <summary>
        /// Empty for a new profile; an existing profile's id when it is updated.
        /// </summary>
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// The profile type that GET api/DeviceProfile/New/{profiletype} names.
        /// </summary>
        public string ProfileType { get; set; } = string.Empty;

        public List<DeviceSettingModel> Settings { get; set; } = new List<DeviceSettingModel>();
    }
}
