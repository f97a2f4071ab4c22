/*
 * Lists labels and deletes labels for a caller identified by a SessionId header, relaying each
 * request to the manager through a ManagerWorker. Each action parses the header, calls a private
 * helper that builds a RestApiRequestModel naming a ManagerApi operation, and blocks on that
 * helper's task. A status of 200 from the worker counts as success and its data becomes the
 * response body. Any other status goes to ReportFailure with the worker's errors, and an exception
 * in the action yields a bare 500.
 */
using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;
using MelnoNia.DataModels;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class LabelsController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string? sessionId)
        {
            try
            {
                // Only the hyphenated 36-character "D" form is accepted, e.g.
                // 3f2504e0-4f89-11d3-9a0c-0305e82c3301. A null header, braces, a value without
                // hyphens or the all-zero Guid all produce 400 before the manager is contacted.
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToGetLabels(sessionIdGuid).Result;
                if (success)
                {
                    return Ok(data);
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

        [HttpDelete]
        public IActionResult Delete([FromHeader(Name = "SessionId")] string sessionId, [FromBody] DeleteLabelsCollection labels)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // The null-conditional covers both a missing body and a body whose Labels is null.
                // An empty list is not rejected here and is still forwarded.
                if (labels?.Labels == null)
                {
                    return BadRequest("forgot label data");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDeleteLabels(sessionIdGuid, labels).Result;
                if (success)
                {
                    return Ok(data);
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

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToGetLabels(Guid loginToken)
        {
            try
            {
                var worker = new ManagerWorker();
                (_, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, Guid>(ManagerApi.GetLabels, loginToken));
                // Success is decided from the status alone, not from the worker's own first tuple
                // element, which is discarded. For example, status 204 counts as a failure.
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            // Reached only when DoWork throws. The caller then sees success false, status 0, empty
            // data and empty errors, and passes those to ReportFailure.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToDeleteLabels(Guid loginToken, DeleteLabelsCollection deleteLabelsCollection)
        {
            try
            {
                var worker = new ManagerWorker();
                (_, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.DeleteLabels, loginToken, JsonConvert.SerializeObject(deleteLabelsCollection)));
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
