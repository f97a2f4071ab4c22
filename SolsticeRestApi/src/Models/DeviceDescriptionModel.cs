namespace SolsticeRestApi.Models
{
    /// <summary>
    /// A device's new description, with the credentials that the device asks for.
    /// </summary>
    public class DeviceDescriptionModel
    {
        public string Description { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
    }
}
