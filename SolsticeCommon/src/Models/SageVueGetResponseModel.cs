/*
 * Response shapes for generic device queries. One is a device list per device type, where each
 * device carries an id, serial, labels, group, status and extra name/value fields. The other is a
 * single-device view split into titled tabs of fields. Strings default to empty and lists to new
 * instances, so readers meet no null collections or strings.
 */
namespace Solstice.Common.Models
{
    using MelnoNia.Framework.Models;
    using System.Collections.Generic;

    // This is  the same as Solstice._SageVueResponseModel for generic devices.
    //IHiQGetDevicesDeviceModel
    public class GenericGetDevicesModel
    {
        public string DeviceType { get; set; } = string.Empty;
        public List<GenericGetDevicesDeviceModel> Devices { get; set; } = new List<GenericGetDevicesDeviceModel>();
    }

    //IHiQGetDevicesDeviceModel
    public class GenericGetDevicesDeviceModel
    {
        public string ID { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
        public List<string> Labels { get; set; } = new List<string>();
        public string AssetGroupId { get; set; } = string.Empty;
        public string OccupiedStatus { get; set; } = string.Empty;
        //use these fields for table query sorting 
        public List<GenericNameValueClassModel> Fields { get; set; } = new List<GenericNameValueClassModel>();
    }

    public class GenericGetDeviceModel
    {
        public string DeviceType { get; set; } = string.Empty;
        public List<GenericGetDeviceTabModel> Tabs { get; set; } = new List<GenericGetDeviceTabModel>();
    }
    //IHiQGetDeviceFieldModel

    public class GenericGetDeviceTabModel
    {
        public string TabTitle { get; set; } = string.Empty;
        public string TabId { get; set; } = string.Empty;
        public List<GenericGetDeviceTabFieldModel> Fields { get; set; } = new List<GenericGetDeviceTabFieldModel>();
    }

    public class GenericGetDeviceTabFieldModel
    {
        public string Name { get; set; } = string.Empty;
        public string InputType { get; set; } = string.Empty;
        public string Class { get; set; } = string.Empty;
        /// <summary>
        /// Typed as object and null by default, unlike the string members, so a field can carry a
        /// value of any type.
        /// </summary>
        public object Value { get; set; }
    }
}
