/*
 * Relays four launch operations for one device to the manager: starting a launch, querying its
 * status, creating a report and fetching a report. Each is a POST under api/Devices/Launch with
 * the device id in the route. Every action checks the SessionId header and the id, then serializes
 * its body to JSON. That JSON becomes the fourth item of a Tuple, after the command, the session
 * and the id, and the action blocks on AskManagerToDoWork. Manager code 200 returns the Data
 * string with Ok, other codes go through ReportFailure, and exceptions become 500.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Solstice.Common.Models;
using MelnoNia.Framework.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    public class LaunchController : SolsticeController
    {
        /// <summary>
        /// Posts Launch request.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device id.</param>
        /// <param name="launchRequest">LaunchRequestModel.</param>
        /// <returns>LaunchResults</returns>
        [HttpPost("~/api/Devices/Launch/{id}")]
        public IActionResult PostLaunchRequest([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] LaunchRequestModel launchRequest)
        {
            try
            {
                Guid guidResult;
                // Only the hyphenated "D" form parses, and Guid.Empty is refused as well.
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // A missing body is refused before the manager is contacted.
                if (launchRequest == null)
                {
                    return BadRequest("Launch Request Invalid");
                }

                // The model travels as a JSON string inside the outer request, so it appears
                // escaped in the message the worker sends.
                var managerApi = new Tuple<string, Guid, string, string>(ManagerApi.PostLaunchRequest, guidResult, id, JsonConvert.SerializeObject(launchRequest));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                // Item1 is true only when the manager reported code 200.
                if (managerResult.Item1)
                {
                    return Ok(managerResult.Item3);
                }
                // Item4 holds the whole reply; when it is non-empty, its Code and Message decide
                // the status instead of Item2 and Item3.
                return ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Posts Launch status request.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device id.</param>
        /// <param name="credentials">CredentialsModel.</param>
        /// <returns>LaunchResults</returns>
        [HttpPost("~/api/Devices/Launch/Status/{id}")]
        public IActionResult GetLaunchStatus([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsModel credentials)
        {
            // Despite its name, this action is bound to POST and takes credentials from the body.
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                // Unlike the other actions, this one does not null-check its body, and an absent
                // body is sent as the JSON text null.
                var managerApi = new Tuple<string, Guid, string, string>(ManagerApi.GetLaunchStatus, guidResult, id, JsonConvert.SerializeObject(credentials));

                var managerResult = AskManagerToDoWork(managerApi).Result;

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

        /// <summary>
        /// Posts Launch report create request.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device id.</param>
        /// <param name="launchReportRequest">LaunchReportRequestModel.</param>
        /// <returns>LaunchResults</returns>
        [HttpPost("~/api/Devices/Launch/Report/Create/{id}")]
        public IActionResult CreateLaunchReport([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] LaunchReportRequestModel launchReportRequest)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                if (launchReportRequest == null)
                {
                    return BadRequest("forgot launch report request");
                }

                // Report creation and fetching take the same model type and differ only in the
                // manager command.
                var managerApi = new Tuple<string, Guid, string, string>(ManagerApi.CreateLaunchReport, guidResult, id, JsonConvert.SerializeObject(launchReportRequest));

                var managerResult = AskManagerToDoWork(managerApi).Result;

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

        /// <summary>
        /// Posts Launch report fetch request.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device id.</param>
        /// <param name="launchReportRequest">LaunchReportRequestModel.</param>
        /// <returns>LaunchResults</returns>
        [HttpPost("~/api/Devices/Launch/Report/Fetch/{id}")]
        public IActionResult FetchLaunchReport([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] LaunchReportRequestModel launchReportRequest)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                if (launchReportRequest == null)
                {
                    return BadRequest("forgot launch report request");
                }

                // Same four-item shape as CreateLaunchReport, with the fetch command name.
                var managerApi = new Tuple<string, Guid, string, string>(ManagerApi.FetchLaunchReport, guidResult, id, JsonConvert.SerializeObject(launchReportRequest));

                var managerResult = AskManagerToDoWork(managerApi).Result;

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
