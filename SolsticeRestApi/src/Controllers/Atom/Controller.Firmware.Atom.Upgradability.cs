/*
 * Exposes a GET endpoint that forwards the caller's SessionId header to the shared SendRequest
 * helper with the Atom firmware updatability manager call.
 */
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;
using SolsticeRestApi.Controllers.Atom;
using SolsticeRestApi.Models;

namespace SolsticeRestApi.Controllers.Atom
{
    [Route("api/Firmware/Atom/Updatability")]
    public class FirmwareUpgradabilityController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            return SendRequest(sessionId, ManagerApi.AtomFirmwareUpdatability, null, true);
        }
    }
}
