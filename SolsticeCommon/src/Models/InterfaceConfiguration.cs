namespace Solstice.Common.Models
{
    /// <summary>
    /// The addressing of one network interface of a device.
    /// </summary>
    public class InterfaceConfiguration
    {
        public string Interface { get; set; } = string.Empty;

        public bool IsDhcpEnabled { get; set; }

        public string IpAddress { get; set; } = string.Empty;

        public string SubnetMask { get; set; } = string.Empty;

        public string DefaultGateway { get; set; } = string.Empty;
    }
}
