/*
 * Wraps a device serial number with the user name and password to set on that device.
 */
namespace SolsticeRestApi.Models
{
    public class AtomSetCredentialsPackage
    {
        public AtomSetCredentialsModel Credentials { get; set; }
    }

    public class AtomSetCredentialsModel
    {
        public string SerialNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
