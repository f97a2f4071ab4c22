/*
 * Wraps an audio change for one device: its serial number, a card number, and controls, each a
 * NumId string with an array of string values.
 */
using System.Collections.Generic;
namespace SolsticeRestApi.Models
{
    public class AtomSetAudioPackage
    {
        public AtomSetAudioModel Info { get; set; }
    }

    public class AtomSetAudioModel
    {
        public string SerialNumber { get; set; }
        public string CardNumber { get; set; }
        public List<AtomSetAudiControlsModel> Controls { get; set; }
    }

    public class AtomSetAudiControlsModel
    {
        public string NumId { get; set; }
        public string[] Values { get; set; }
    }
}
