/*
 * Keeps a host name and an SSL flag in separate get and put shapes. The put shape adds a temporary
 * certificate path and a password. Each package creates its settings object up front, so Settings
 * is not null when a package is built.
 */
namespace SolsticeRestApi.Models
{
	public class GetGatewayIISSettingsPackage
	{
		public GetGatewayIISSettings Settings { get; set; } = new GetGatewayIISSettings();
	}

	public class GetGatewayIISSettings
	{
		public string Hostname { get; set; }

		public bool UseSSL { get; set; }
	}

	public class PutGatewayIISSettingsPackage
	{
		public PutGatewayIISSettings Settings { get; set; } = new PutGatewayIISSettings();
	}

	public class PutGatewayIISSettings
	{
		public string Hostname { get; set; }

		public bool UseSSL { get; set; }

		public string TempCertificatePath { get; set; }

		public string Password { get; set; }
	}
}
