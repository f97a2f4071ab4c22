/*
 * Defines request bodies for creating, renaming and deleting asset groups and for assigning
 * devices to a group. Each package class wraps one model under a named property. Only the two Name
 * properties carry Required. None of these strings, lists or nested models has an initializer, so
 * each stays null when a body leaves it out.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    public class AssetGroupPostModel
    {
        [Required]
        public string Name { get; set; }

        public string ParentId { get; set; }
    }

    public class AssetGroupPutModel
    {
        public string Id { get; set; }

        [Required]
        public string Name { get; set; }
    }

    public class AssetGroupAssignModel
    {
        public string GroupId { get; set; }

        /// <summary>
        /// Each device is given as a serial number paired with a device type.
        /// </summary>
        public List<AssetGroupDeviceModel> Devices { get; set; }
    }

    public class AssetGroupDeviceModel
    {
        public string SerialNumber { get; set; }

        public string DeviceType { get; set; }
    }

    public class AssetGroupAssignPackage
    {
        public AssetGroupAssignModel AssignGroupInfo { get; set; }
    }

    public class AssetGroupPostPackage
    {
        public AssetGroupPostModel AssetGroupInfo { get; set; }
    }

    public class AssetGroupPutPackage
    {
        public AssetGroupPutModel AssetGroupInfo { get; set; }
    }

    public class AssetGroupDeletePackage
    {
        public AssetGroupDeleteModel AssetGroupInfo { get; set; }
    }

    public class AssetGroupDeleteModel
    {
        public string Id { get; set; }
    }
}
