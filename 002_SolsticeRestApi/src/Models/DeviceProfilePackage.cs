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
}
