/*
 * Relays requests for the device list and for extended information on one device to the manager.
 * The class has no route of its own, so each action carries a full route. GET api/Devices/Extended
 * lists devices, and POST api/Devices/Extended/{id} sends device credentials. Both actions
 * validate the SessionId header, pack the command and data into a Tuple for AskManagerToDoWork,
 * and return Data on code 200; any other code goes to ReportFailure. The GET also writes API log
 * entries before and after the manager call.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using MelnoNia.Framework.Models;
using MelnoNia.Framework.Utility;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    public class DevicesExtendedController : SolsticeController
    {
        /// <summary>
        /// Returns the list of Devices.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <returns></returns>
        [HttpGet("~/api/Devices/Extended")]
        public IActionResult GetDevicesExtended([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                Guid guidResult;
                // Only the hyphenated "D" form parses, and Guid.Empty is refused as well.
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // The leading newline separates each request's log entries from the entries
                // written before it.
                QuickLogger.WriteLog(Environment.NewLine + "API: GET /api/Devices/Extended", QuickLogger.LogTag.API);

                var managerApi = new Tuple<string, Guid>(ManagerApi.GetDevicesExtended, guidResult);

                var managerResult = AskManagerToDoWork(managerApi).Result;

                if (managerResult.Item1)
                {
                    QuickLogger.WriteLog("API: GET /api/Devices/Extended REST (return to UI)" + Environment.NewLine,QuickLogger.LogTag.API);
                    return Ok(managerResult.Item3);
                }

                // Logged for any manager code other than 200, including code 0 when the worker
                // failed.
                QuickLogger.WriteLog("API: GET /api/Devices/Extended FAIL!" + Environment.NewLine, QuickLogger.LogTag.API);
                return ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
                
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Posts Extended Device Information by Id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="credentials"></param>
        /// <returns>Manager result data</returns>
        [Route("api/Devices/Extended/{id}"), HttpPost]
        public IActionResult PostDeviceInformationExtended([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsModel credentials)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // id comes from the {id} route segment.
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                // credentials is not null-checked; a missing body serializes as the JSON text
                // null.
                var managerApi = new Tuple<string, Guid, string, string>(ManagerApi.PostDeviceInformationExtended, guidResult, id, JsonConvert.SerializeObject(credentials));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                // Item1 is true only when the manager reported code 200.
                if (managerResult.Item1)
                {
                    return Ok(managerResult.Item3);
                }
                return ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }
    }
}
