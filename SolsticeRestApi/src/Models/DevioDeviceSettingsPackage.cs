/*
 * Holds one setting, a device name, as plain text.
 */
namespace SolsticeRestApi.Models
{
	public class DevioDeviceSettingsPackage
	{
		public string deviceName { get; set; }
	}
}
