/*
 * Exposes a get-only NetworkOptions, created with the package and never replaced.
 */
using Solstice.Common.Models;

namespace SolsticeRestApi.Models
{
    public class NetworkOptionsPackage
    {
        public NetworkOptions NetworkOptions { get; } = new();
    }
}
