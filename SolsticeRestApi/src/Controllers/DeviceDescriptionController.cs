using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Models;
using System;
using System.Net;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Provide the description information for a specific device.
    /// </summary>
    [Route("api/[controller]")]
    public class DeviceDescriptionController : SolsticeController
    {
        /// <summary>
        /// Sets the description of a device.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <param name="id">A <see cref="string"/> that is the device's unique identifier.</param>
        /// <param name="description">A <see cref="DeviceDescriptionModel"/> containing the description as well as the authentication credentials.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPut("{id}")]
        public IActionResult PutDeviceDescription([FromHeader(Name = "SessionId")]string sessionId, string id, [FromBody]DeviceDescriptionModel description)
        {
            try
            {
                Guid loginToken;
                // The session id must be a hyphenated "D" form Guid other than all zeros, or the
                // result is 400.
                if (!(Guid.TryParseExact(sessionId, "D", out loginToken) && (loginToken != Guid.Empty)))
                {
                    return BadRequest("forgot session cookie");
                }
                if (String.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // A null body, including JSON that fails to bind, gives 400 before the manager is
                // asked.
                if (description == null)
                {
                    return BadRequest("forgot description information");
                }

                // Result blocks until the helper's task completes.
                var (Success, StatusCode, Message, Errors) = AskManagerToSetDeviceDescription(loginToken, id, description).Result;
                if (Success)
                {
                    return Ok(Message);
                }

                return ReportFailure(Errors, StatusCode, Message);
            }
            catch (Exception)
            {
            }

            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Success means the manager returned exactly 200. Any other status, including other 2xx
        /// codes, is treated as failure.
        /// </summary>
        async Task<(bool Success, int StatusCode, string Message, System.Collections.Generic.Dictionary<string, string> Errors)> AskManagerToSetDeviceDescription(Guid loginToken, string id, DeviceDescriptionModel package)
        {
            try
            {
                #region place holder async operation
                var manager = new ManagerWorker();
                (bool Success, int StatusCode, string Message, System.Collections.Generic.Dictionary<string, string> Errors) result = await manager.DoWork(new RestApiCommands.SetDeviceDescription(ManagerApi.SetDeviceDescription, loginToken, id, package.Description ?? String.Empty, package.UserName ?? String.Empty, package.Password ?? String.Empty));
                return (result.StatusCode == (int)System.Net.HttpStatusCode.OK, result.StatusCode, result.Message, result.Errors);
                #endregion place holder async operation
            }
            catch (Exception)
            {
            }

            // If the manager call throws, the caller gets a failure with status code 0, an empty
            // message and no errors. The action itself then does not reach its 500 path.
            return (false, 0, String.Empty, new System.Collections.Generic.Dictionary<string, string>());
        }
    }
}
