/*
 * Creates and deletes Tesira users on a device under api/TesiraUser. Each action validates the
 * SessionId header, the route id and a non-null body, then forwards a command object to
 * AskManagerToDoWork. The body's TesiraUser is serialized with Newtonsoft into a JSON string, so
 * the receiver gets one text field rather than a nested object. Success returns 200 with the
 * result; otherwise ReportFailure shapes the response.
 */
using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Models;
using System;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class TesiraUserController : SolsticeController
    {
        [HttpPost("Create/{id}")]
        public IActionResult CreateTesiraUser([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CreateTesiraUserPackage tesiraUserPackage)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Could not process request: no session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Could not process request: no device id");
                }
                // Only the package is null-checked. A null TesiraUser inside it is serialized by
                // JsonConvert as the text null and is still sent.
                if (tesiraUserPackage == null)
                {
                    return BadRequest("Could not process request: no Tesira user data");
                }
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/TesiraUser/Create/{id}", SessionId = g, DeviceId = id, TesiraUser = Newtonsoft.Json.JsonConvert.SerializeObject(tesiraUserPackage.TesiraUser) }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }


        /// <summary>
        /// For this DELETE action, the user to remove is read from the request body, not from the
        /// URL.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public IActionResult DeleteTesiraUser([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] DeleteTesiraUserPackage tesiraUserPackage)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Could not process request: no session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Could not process request: no device id");
                }
                if (tesiraUserPackage == null)
                {
                    return BadRequest("Could not process request: no Tesira user data");
                }
                // The command has the same shape as in create, apart from the DELETE verb and the
                // Delete path in Command.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Delete.ToString() + " /api/TesiraUser/Delete/{id}", SessionId = g, DeviceId = id, TesiraUser = Newtonsoft.Json.JsonConvert.SerializeObject(tesiraUserPackage.TesiraUser) }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // Any exception ends as a bare 500 with no body.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
