/*
 * Nests a firmware version and a list of device serial numbers under FirmwareUpdate. The wrapper,
 * the list and every value start null until set.
 */
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
	public class DevioFirmwareUpdatePackage
	{
		public DevioFirmwareUpdateModel FirmwareUpdate { get; set; }
	}

	public class DevioFirmwareUpdateModel
	{
		public List<DevioDeviceInformation> Devices { get; set; }

		public string FirmwareVersion { get; set; }
	}

	public class DevioDeviceInformation
	{
		public string DeviceSerialNumber { get; set; }
	}

}
