namespace SolsticeRestApi.Controllers
{
    using Microsoft.AspNetCore.Mvc;
    using global::Solstice.Common;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Devices Refresh
    /// </summary>
    /// <seealso cref="SolsticeRestApi.Controllers.SolsticeController" />
    [Route("api/[controller]")]
    public class DevicesRefreshController : SolsticeController
    {
        /// <summary>
        /// Gets the specified session identifier.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var result = AskManagerToGetDevicesRefresh(loginToken).Result;

                return result.Success ? Ok(result.Response) : ReportFailure(result.Headers, result.ResponseCode, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(Get) + ": " + e.Message);
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Asks the manager to get the updated Device refresh from the DeviceManager.
        /// </summary>
        /// <param name="loginToken">The login token.</param>
        /// <returns>The resulting set.</returns>
        private async Task<(bool Success, int ResponseCode, string Response, System.Collections.Generic.Dictionary<string, string> Headers)> AskManagerToGetDevicesRefresh(
            Guid loginToken)
        {
            try
            {
                var manager = new ManagerWorker();

                (bool Success, int ResponseCode, string Response, System.Collections.Generic.Dictionary<string, string> Headers) result = await manager.DoWork(new { Endpoint = ManagerApi.GetDevicesRefresh, LoginToken = loginToken });

                return (result.ResponseCode == 200, result.ResponseCode, result.Response, result.Headers);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(AskManagerToGetDevicesRefresh) + ": " + e.Message);
#endif
            }

            return (false, 0, string.Empty, new System.Collections.Generic.Dictionary<string, string>());
        }
    }
}
