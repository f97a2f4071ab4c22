/*
 * Answers GET api/Firmware/Updatability with the manager's report on device firmware
 * upgradability. Get checks the SessionId header, then the private helper sends the
 * FirmwareUpdatability route and the token through a new ManagerWorker. A 200 reply becomes Ok
 * with the manager's message, and anything else goes to ReportFailure.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers;

/// <summary>
/// The fixed route puts this controller under the Firmware path instead of one built from its class
/// name, so it does not share FirmwareController's GET at api/Firmware.
/// </summary>
[Route("api/Firmware/Updatability")]
public class FirmwareUpgradabilityController : SolsticeController
{
    [HttpGet]
    public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToDetermineDeviceFirmwareUpgradability(loginToken).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
    }

    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToDetermineDeviceFirmwareUpgradability(Guid loginToken)
    {
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.FirmwareUpdatability,
                    Token = loginToken
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        // Returned only when the worker throws, giving status 0 with an empty message and an empty
        // error list.
        return (false, 0, string.Empty, new Dictionary<string, string>());
    }
}
