/*
 * Nests a firmware version and a device list under FirmwareUpdate. Each device entry carries its
 * own user name and password as well as its serial number, so credentials are given per device.
 */
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
	public class FirmwareUpdatePackage
	{
		public FirmwareUpdateModelLegacy FirmwareUpdate { get; set; }
	}

	public class FirmwareUpdateModelLegacy
	{
		public List<FirmwareUpdateDeviceInformationLegacy> Devices { get; set; }

		public string FirmwareVersion { get; set; }
	}

	public class FirmwareUpdateDeviceInformationLegacy
	{
		public string DeviceSerialNumber { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }
	}

}
