namespace SolsticeRestApi.Models
{
    public class DeviceVoIPSetConfigurationPackage
    {
        public DeviceVoIPConfigurationModel VoIPConfigurationUpdateData { get; set; }
    }
}
