/*
 * Plain data shapes for listing firmware. A GetFirmwareModel groups, for one product family, the
 * accepted file extensions, the available updates and the known devices. Each update and device is
 * described by string fields. Every string and list starts empty rather than null, so callers can
 * read them without null checks.
 */
using System.Collections.Generic;

namespace Solstice.Common.Models
{
    public class GetFirmwareModel
    {
        public string ProductFamily { get; set; } = string.Empty;
        public List<string> Extensions { get; set; } = new List<string>();
        public List<GetFirmwareUpdateModel> Updates { get; set; } = new List<GetFirmwareUpdateModel>();
        public List<FirmwareDeviceModel> Devices { get; set; } = new List<FirmwareDeviceModel>();
    }

    /// <summary>
    /// Version and DeviceType are kept as strings; nothing here parses or compares them.
    /// </summary>
    public class FirmwareDeviceModel
    {
        public bool ValidCredentials { get; set; }
        public string DeviceSerialNumber { get; set; } = string.Empty;
        public string DeviceType { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string SystemId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }

    public class GetFirmwareUpdateModel
    {
        public string FilePath { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string ReleaseDate { get; set; } = string.Empty;
        public string ReleaseNotes { get; set; } = string.Empty;
        public string NotesFormat { get; set; } = string.Empty;
        /// <summary>
        /// Holds device identifiers as plain strings; no link to FirmwareDeviceModel entries is
        /// enforced here.
        /// </summary>
        public List<string> UpgradableDevices { get; set; } = new List<string>();
        public bool IsRemovable { get; set; }
    }
}
