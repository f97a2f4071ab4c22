/*
 * Wraps a tone request for one device: a command, a tone, and a duration in seconds that defaults
 * to 5.
 */
namespace SolsticeRestApi.Models
{
    public class AtomSetTonePackage
    {
        public AtomSetToneModel Info { get; set; }
    }

    public class AtomSetToneModel
    {
        public string SerialNumber { get; set; }

        public string Command { get; set; }

        public string Tone { get; set; }

        public int Seconds { get; set; } = 5;
    }
}
