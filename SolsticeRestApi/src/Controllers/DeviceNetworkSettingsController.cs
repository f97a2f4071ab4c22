using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using System;
using System.Net;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Provide the network information for a specific device.
    /// </summary>
    [Route("api/[controller]")]
    public class DeviceNetworkSettingsController : SolsticeController
    {
        /// <summary>
        /// Sets the network settings of the device
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <param name="id">A <see cref="string"/> that is the device's unique identifier.</param>
        /// <param name="deviceNetworkSettings">A <see cref="DeviceNetworkSettingsPackage"/> that has the credentials and device network settings defined.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPut("{id}")]
        public IActionResult Set([FromHeader(Name = "SessionId")]string sessionId, string id, [FromBody]DeviceNetworkSettingsPackage deviceNetworkSettings)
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
                if (deviceNetworkSettings?.DeviceNetworkSettings == null)
                {
                    return BadRequest("forgot device network settings");
                }

                // Result blocks until the helper's task completes.
                var (Success, StatusCode, Message, Errors) = AskManagerToSetDeviceNetworkSettings(loginToken, id, deviceNetworkSettings.DeviceNetworkSettings).Result;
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

        async Task<(bool Success, int StatusCode, string Message, System.Collections.Generic.Dictionary<string, string> Errors)> AskManagerToSetDeviceNetworkSettings(Guid loginToken, string id, DeviceNetworkSettingsModel deviceNetworkSettings)
        {
            try
            {
                #region place holder async operation
                var manager = new ManagerWorker();
                // NetworkInformation is sent as a JSON string, while the credentials go as
                // separate arguments.
                var result = await manager.DoWork(new RestApiCommands.SetDeviceNetworkSettings(ManagerApi.SetDeviceNetworkSettings, loginToken, id, deviceNetworkSettings.UserName, deviceNetworkSettings.Password, JsonConvert.SerializeObject(deviceNetworkSettings.NetworkInformation)));
                // Success means exactly 200. Other 2xx codes count as failure.
                return (result.Code == (int)HttpStatusCode.OK, result.Code, result.Response, result.Values);
                #endregion place holder async operation
            }
            catch (Exception)
            {
            }

            // Any exception reports failure with status code 0, an empty message and no errors,
            // which ReportFailure answers with a 500.
            return (false, 0, String.Empty, new System.Collections.Generic.Dictionary<string, string>());
        }
    }
}
