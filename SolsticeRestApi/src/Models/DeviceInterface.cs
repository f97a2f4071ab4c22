/*
 * Names the two device interfaces, with fixed values 0 and 1.
 */
using System.ComponentModel.Design;

namespace SolsticeRestApi.Models
{
    public enum DeviceInterface
    {
        Control = 0,
        VoIP = 1
    }
}
