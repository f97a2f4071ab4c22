/*
 * Wraps a device serial number and the new name for it.
 */
namespace SolsticeRestApi.Models
{
    public class AtomSetNamePackage
    {
        public AtomSetNameModel Info { get; set; }
    }

    public class AtomSetNameModel
    {
        public string SerialNumber { get; set; }
        public string Name { get; set; }
    }
}
