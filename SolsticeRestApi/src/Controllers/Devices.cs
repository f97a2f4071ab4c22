/*
 * Two small holder types, each wrapping one device model in a single settable property.
 */
using Microsoft.AspNetCore.Http;
using Solstice.Common;
using Solstice.Common.Models;

namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Internal, so only code in this assembly can use it.
    /// </summary>
    internal class Wrapper
    {
        public GenericGetDeviceModel Device { get; set; }
    }

    public class CreateLocalGenericPackage
    {
        public GenericPutDeviceModel Upgrades { get; set; }
    }
}
