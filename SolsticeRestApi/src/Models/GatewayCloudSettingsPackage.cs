/*
 * Wraps cloud settings: the interval defaults to 30 and Enabled defaults to false.
 */
namespace SolsticeRestApi.Models
{
	public class GatewayCloudSettingsPackage
	{
		public GatewayCloudSettings Settings { get; set; } = new GatewayCloudSettings();
	}

	public class GatewayCloudSettings 
	{
		public bool Enabled { get; set; }

		public int CheckInterval { get; set; } = 30;
	}
}
