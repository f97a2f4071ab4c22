/*
 * Wraps a firmware update: one firmware version string and a list of devices, each named only by
 * its serial number.
 */
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class AtomFirmwareUpdatePackage
    {
        public AtomFirmwareUpdateModel FirmwareUpdate { get; set; }
    }

    public class AtomFirmwareUpdateModel
    {
        public List<AtomDeviceInformation> Devices { get; set; }
        public string FirmwareVersion { get; set; }
    }

    public class AtomDeviceInformation
    {
        public string DeviceSerialNumber { get; set; }
    }
}
