using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// The 802.1X configuration to apply to one device, with the credentials that the device asks
    /// for.
    /// </summary>
    public class Device8021XUpdateModel
    {
        public string Device { get; set; } = string.Empty;

        public bool Supported { get; set; }

        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public List<Device8021XUpdateInterfaceModel> Interfaces { get; set; } = new List<Device8021XUpdateInterfaceModel>();
    }
}
