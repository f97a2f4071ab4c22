/*
 * Serves GET and PUT on api/ApiPermissionsForRole by passing each request to the manager. GET
 * takes the role from the query string and sends it as a raw string, while PUT sends the
 * ApiPermissionsCollection serialized to JSON. Both actions validate the session, block on
 * AskManagerToDoWork and return Ok on manager code 200. Any other code goes through ReportFailure,
 * and an exception gives 500.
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
    public class ApiPermissionsForRoleController : SolsticeController
    {
        /// <summary>
        /// Returns a specified set of APIs and their permissions for the current users role role.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="role">User role for which to get permissions.</param>
        /// <returns></returns>
        [HttpGet]
        public IActionResult GetApiPermissionsForRole([FromHeader(Name = "SessionId")] string sessionId, string role)
        {
            try
            {
                Guid guidResult;
                // Only the hyphenated "D" form parses, and the empty GUID is refused too.
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // role binds from the query string; null and empty are refused, but a
                // whitespace-only value passes this check.
                if (string.IsNullOrEmpty(role))
                {
                    return BadRequest("forgot uesr role");
                }

                // The role goes to the manager as given, with no JSON serialization.
                var managerApi = new Tuple<string, Guid, string>(ManagerApi.GetApiPermissionsForRole, guidResult, role);

                var managerResult = AskManagerToDoWork(managerApi).Result;

                return managerResult.Item1 ? Ok(managerResult.Item3) : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Updates the role's API Permissions 
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="apiPermissions">Api permissions list.</param>
        /// <returns></returns>
        [HttpPut]
        public IActionResult UpdateApiPermissionsForRole([FromHeader(Name = "SessionId")] string sessionId, [FromBody] ApiPermissionsCollection apiPermissions)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // The ?. operator makes a null body fail the same test as a null list, and Any
                // refuses an empty list.
                if (apiPermissions?.ApiPermissions == null || !apiPermissions.ApiPermissions.Any())
                {
                    return BadRequest("forgot api permissions");
                }

                // The whole collection is serialized, so the manager receives the same JSON shape
                // as the PUT on api/ApiPermissions.
                var managerApi = new Tuple<string, Guid, string>(ManagerApi.UpdateApiPermissionsForRole, guidResult, JsonConvert.SerializeObject(apiPermissions));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                // Success returns 200 without a body.
                return managerResult.Item1 ? Ok() : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }
    }
}
