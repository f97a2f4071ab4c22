/*
 * Identifies one device by its serial number, held as a string.
 */
namespace SolsticeRestApi.Models
{
    public class QtProGetDeviceModel
    {
        public string SerialNumber { get; set; }
    }
}
