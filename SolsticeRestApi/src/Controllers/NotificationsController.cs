/*
 * Exposes api/Notifications, letting a session list its notifications and delete a chosen set of
 * them. Each action checks that the SessionId header is a non-empty hyphenated GUID and then calls
 * a private helper. The helper creates a ManagerWorker and sends it a request tagged with a
 * ManagerApi kind. The helper's tuple drives the reply: Ok with the content when the manager
 * returned 200, otherwise ReportFailure. Manager errors are folded into a failure tuple, and other
 * exceptions become a bare 500.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class NotificationsController : SolsticeController
    {
        [HttpGet]
        public IActionResult GetNotifications([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToGetNotifications(validGuid).Result;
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

        [HttpDelete]
        public IActionResult Delete([FromHeader(Name = "SessionId")] string sessionId, [FromBody] NotificationIDCollection notificationIDs)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // Only a missing body or missing ID list is rejected; an empty list passes through
                // to the manager.
                if (notificationIDs?.NotificationIDs == null)
                    return BadRequest("forgot label data");

                var (success, httpCode, content, errors) = AskManagerToDeleteNotifications(validGuid, notificationIDs).Result;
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

        /// <summary>
        /// Each call builds a new ManagerWorker, so the helpers share no state between requests.
        /// </summary>
        private async Task<(bool success, int httpCode, string content, Dictionary<string, string> errors)> AskManagerToGetNotifications(Guid loginToken)
        {
            try
            {
                ManagerWorker manager = new();
                var work = await manager.DoWork(new { Request = ManagerApi.GetNotifications, LoginToken = loginToken });
                // Success means exactly 200, so a 204 from the manager takes the failure path and
                // reaches ReportFailure with code 204.
                return (work.Code == 200, work.Code, work.Response, work.Values);
            }
            catch (Exception)
            {
            }
            // Any exception from the worker ends here, so ReportFailure receives code 0, empty
            // content and no errors.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        private async Task<(bool success, int httpCode, string content, Dictionary<string, string> errors)> AskManagerToDeleteNotifications(Guid loginToken, NotificationIDCollection notificationIDs)
        {
            try
            {
                ManagerWorker manager = new();
                var work = await manager.DoWork(new { Request = ManagerApi.DeleteNotifications, LoginToken = loginToken, NotificationIDs = JsonConvert.SerializeObject(notificationIDs) });
                return (work.Code == 200, work.Code, work.Response, work.Values);
            }
            catch (Exception)
            {
            }
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
