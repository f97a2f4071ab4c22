/*
 * Names one device by its serial number, kept as plain text.
 */
namespace SolsticeRestApi.Models
{
    public class GenericGetDevicePackage
    {
		public string SerialNumber { get; set; }
	}
}
