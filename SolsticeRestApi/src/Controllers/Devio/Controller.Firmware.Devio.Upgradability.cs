/*
 * Answers whether Devio device firmware can be upgraded. The GET action checks the SessionId
 * header and asks a manager worker for the updatability result. It then maps the returned tuple to
 * a 200 with the data or to ReportFailure. The tuple holds the success flag, status code, data and
 * a string dictionary, in that order.
 */
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;
using Solstice.Common.Models;
using System;

namespace SolsticeRestApi.Controllers.Devio
{
    [Route("api/Firmware/Devio/Updatability")]
    public class FirmwareUpgradabilityController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                    return BadRequest("forgot session cookie");

                var managerResponse = AskManagerToDetermineDeviceFirmwareUpgradability(loginToken).Result;

                return managerResponse.Item1
                    ? Ok(managerResponse.Item3)
                    : ReportFailure(managerResponse.Item4, managerResponse.Item2, managerResponse.Item3);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Success means the manager returned exactly 200. If DoWork throws, the fallback tuple is
        /// (false, 0, empty string, empty dictionary), which Get routes to ReportFailure.
        /// </summary>
        async System.Threading.Tasks.Task<(bool, int, string, System.Collections.Generic.Dictionary<string, string>)> AskManagerToDetermineDeviceFirmwareUpgradability(Guid loginToken)
        {
            try
            {
                var manager = new ManagerWorker();

                var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.DevioFirmwareUpdatability, loginToken));

                return (code == StatusCodes.Status200OK, code, data, values);
            }
            catch
            {
                // send nothing - 500 will be obvious
            }

            return (false, 0, string.Empty, new System.Collections.Generic.Dictionary<string, string>());
        }
    }
}
