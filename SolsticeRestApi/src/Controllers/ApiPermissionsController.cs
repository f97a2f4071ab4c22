/*
 * Serves GET and PUT on api/ApiPermissions by passing each request to the manager through the base
 * class. Both actions check the SessionId header and build a Tuple whose first item names the
 * manager command and whose second is the session GUID. They then block on AskManagerToDoWork. A
 * manager code of 200 yields Ok, ReportFailure turns any other code into an HTTP status, and an
 * exception becomes a bare 500.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using MelnoNia.Framework.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class ApiPermissionsController : SolsticeController
    {
        /// <summary>
        /// Returns a specified set of APIs and their permissions for the current users role.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <returns></returns>
        [HttpGet]
        public IActionResult GetApiPermissions([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                Guid guidResult;
                // TryParseExact with "D" accepts only the hyphenated 32-digit form, so a braced or
                // hyphen-free value counts as missing, and Guid.Empty is refused as well.
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var managerApi = new Tuple<string, Guid>(ManagerApi.GetApiPermissions, guidResult);

                // .Result blocks the request thread until the WebSocket round trip to the manager
                // finishes.
                var managerResult = AskManagerToDoWork(managerApi).Result;

                // Item3 is the manager's Data string, returned unchanged as the response body.
                return managerResult.Item1 ? Ok(managerResult.Item3) : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Updates the API Permissions 
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="apiPermissions">Api permissions list.</param>
        /// <returns></returns>
        [HttpPut]
        public IActionResult UpdateApiPermissions([FromHeader(Name = "SessionId")] string sessionId, [FromBody] ApiPermissionsCollection apiPermissions)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // A null body, a null list and an empty list are all refused before the manager is
                // contacted.
                if (apiPermissions == null || apiPermissions.ApiPermissions == null || !apiPermissions.ApiPermissions.Any())
                {
                    return BadRequest("forgot api permissions");
                }

                // The whole collection object, not just its list, is serialized to JSON as the
                // third tuple item.
                var managerApi = new Tuple<string, Guid, string>(ManagerApi.UpdateApiPermissions, guidResult, JsonConvert.SerializeObject(apiPermissions));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                // A successful update answers 200 with no body, and the manager's Data is dropped.
                return managerResult.Item1 ? Ok() : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }
    }
}
