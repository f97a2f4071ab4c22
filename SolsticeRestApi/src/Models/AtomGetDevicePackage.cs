/*
 * Wraps the serial number of one device under DeviceInfo.
 */
namespace SolsticeRestApi.Models
{
    public class AtomGetDevicePackage
    {
        public AtomGetDeviceModel DeviceInfo { get; set; }
    }

    public class AtomGetDeviceModel
    {
        public string SerialNumber { get; set; }
    }
}
