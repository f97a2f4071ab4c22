/*
 * Serves GET api/About by validating the SessionId header as a D-format GUID other than
 * Guid.Empty. It forwards a GET /api/About command carrying only that session to
 * AskManagerToDoWork, then returns 200 with the result or whatever ReportFailure produces.
 */
using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Controllers;
using System;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers.Solstice
{
    [Route("api/[controller]")]
    public class AboutController : SolsticeController
    { 
        private string ResultString => "Result of get about information: ";

        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("forgot session cookie");
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Get.ToString() + " /api/About", SessionId = g }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while blocking on .Result, returns a bare
                // 500.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
