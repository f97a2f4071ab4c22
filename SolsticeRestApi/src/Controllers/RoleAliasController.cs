/*
 * Exposes api/RoleAlias, letting a session read the role alias list and replace it with an update.
 * Each action checks the SessionId header as a non-empty hyphenated GUID and then calls a private
 * helper. The helper sends a ManagerApi request through a new ManagerWorker and returns a success
 * flag, status code, content and error map. A 200 from the manager yields Ok with its content, and
 * any other result goes to ReportFailure. Exceptions thrown by the worker become code 0 in the
 * helper, while exceptions in the action itself become a bare 500.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class RoleAliasController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToGetRoleAliases(validGuid).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPut]
        public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] RoleAliasModelCollection roleAliases)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // Unlike notification deletion, an empty collection is rejected here as well as a
                // missing one, so an update always carries at least one alias.
                if (roleAliases?.RoleAliasModels == null || !roleAliases.RoleAliasModels.Any())
                    return BadRequest("forgot role aliases");

                var (success, httpCode, content, errors) = AskManagerToUpdateRoleAliases(validGuid, roleAliases).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        private async Task<(bool success, int httpCode, string content, Dictionary<string, string> errors)> AskManagerToGetRoleAliases(Guid loginToken)
        {
            try
            {
                ManagerWorker manager = new();
                var work = await manager.DoWork(new { Request = ManagerApi.GetRoleAliases, LoginToken = loginToken });
                // Only a 200 counts as success; the worker's Values map is returned as the errors
                // handed to ReportFailure.
                return (work.Code == 200, work.Code, work.Response, work.Values);
            }
            catch (Exception)
            {
            }
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        private async Task<(bool success, int httpCode, string content, Dictionary<string, string> errors)> AskManagerToUpdateRoleAliases(Guid loginToken, RoleAliasModelCollection roleAliasCollection)
        {
            try
            {
                ManagerWorker manager = new();
                // The whole collection is sent as one JSON string in the RoleAliases field.
                var work = await manager.DoWork(new { Request = ManagerApi.UpdateRoleAliases, LoginToken = loginToken, RoleAliases = JsonConvert.SerializeObject(roleAliasCollection) });
                return (work.Code == 200, work.Code, work.Response, work.Values);
            }
            catch (Exception)
            {
            }
            // Reached only after an exception, this gives the caller status code 0 with empty
            // content and an empty error map.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
