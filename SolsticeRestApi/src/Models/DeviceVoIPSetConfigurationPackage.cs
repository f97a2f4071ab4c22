namespace SolsticeRestApi.Models
{
    public class DeviceVoIPSetConfigurationPackage
    {
        public DeviceVoIPConfigurationModel VoIPConfigurationUpdateData { get; set; }
    }

    /// <summary>
    /// The VoIP lines to set on a device, with the credentials that the device asks for.
    /// </summary>
    public class DeviceVoIPConfigurationModel
    {
        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public System.Collections.Generic.List<VoIPLineProtocolModel> LineProtocols { get; set; } = new System.Collections.Generic.List<VoIPLineProtocolModel>();
    }
}
