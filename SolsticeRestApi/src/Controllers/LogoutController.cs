/*
 * Ends a session by checking that the SessionId header is a non-empty hyphenated Guid, sending it
 * to the manager under ManagerApi.Logout, and answering a 200 status with an empty OK. Other
 * statuses go through ReportFailure with the manager's errors and data, and exceptions in the
 * action yield a 500. An exception inside the helper becomes a failed result with status 0.
 */
using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class LogoutController : SolsticeController
    {
        [HttpGet]
        public IActionResult Logout([FromHeader(Name = "SessionId")] string? sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToLogout(sessionIdGuid).Result;
                if (success)
                {
                    // Any data the manager returns for a successful logout is dropped.
                    return Ok();
                }
                else
                {
                    return ReportFailure(errors, status, data);
                }
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToLogout(Guid loginToken)
        {
            try
            {
                var worker = new ManagerWorker();
                (_, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, Guid>(ManagerApi.Logout, loginToken));
                // The worker's own success element is discarded; only an exact 200 status counts
                // as a completed logout.
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
