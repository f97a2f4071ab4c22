using Solstice.Common.Models;
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class DeviceNetworkSettingsPackage
    {
        /// <summary>
        /// Defaults to a new model, so a missing key does not bind as null.
        /// </summary>
        public DeviceNetworkSettingsModel DeviceNetworkSettings { get; set; } = new DeviceNetworkSettingsModel();
    }

    /// <summary>
    /// The text fields default to empty strings and the interface list to empty.
    /// </summary>
    public class NetworkInformation
    {
        public string Hostname { get; set; } = string.Empty;

        public string PrimaryDnsServer { get; set; } = string.Empty;

        public string SecondaryDnsServer { get; set; } = string.Empty;

        public string DomainName { get; set; } = string.Empty;

        public List<InterfaceConfiguration> InterfaceConfigurations { get; set; } = new List<InterfaceConfiguration>();

        public bool IsMulticastDnsEnabled { get; set; }

        public bool IsTelnetEnabled { get; set; }

        public bool IsSshEnabled { get; set; }
    }
}
