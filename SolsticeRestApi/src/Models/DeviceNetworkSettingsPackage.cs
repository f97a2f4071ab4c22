/*
 * Wraps new network settings for a device together with the user name and password that are sent
 * with them. Every nested object and the interface list start as empty instances, so a body that
 * leaves a part out still gives non-null values down to the interface list. The host name, the DNS
 * servers and the domain name default to empty strings.
 */
using Solstice.Common.Models;
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class DeviceNetworkSettingsPackage
    {
        public DeviceNetworkSettingsModel DeviceNetworkSettings { get; set; } = new DeviceNetworkSettingsModel();
    }

    /// <summary>
    /// A device's new network settings, with the credentials that the device asks for.
    /// </summary>
    public class DeviceNetworkSettingsModel
    {
        public NetworkInformation NetworkInformation { get; set; } = new NetworkInformation();

        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
    }

    public class NetworkInformation
    {
        public string Hostname { get; set; } = string.Empty;

        public string PrimaryDnsServer { get; set; } = string.Empty;

        public string SecondaryDnsServer { get; set; } = string.Empty;

        public string DomainName { get; set; } = string.Empty;

        /// <summary>
        /// Holds one configuration for each interface; it starts empty.
        /// </summary>
        public List<InterfaceConfiguration> InterfaceConfigurations { get; set; } = new List<InterfaceConfiguration>();

        /// <summary>
        /// The mDNS, Telnet and SSH flags are false unless the body sets them.
        /// </summary>
        public bool IsMulticastDnsEnabled { get; set; }

        public bool IsTelnetEnabled { get; set; }

        public bool IsSshEnabled { get; set; }
    }
}
