/*
 * Routes Tesira security actions under api/Tesira, where the [controller] token in each template
 * becomes Security, so SecureTesiraSystem answers POST api/Tesira/System/Security/Secure/{id}.
 * Every action follows one pattern: it validates the SessionId header and, where the route has
 * one, the id. It then forwards a command object whose text repeats that verb and path to
 * AskManagerToDoWork, and returns 200 with the result or hands the outcome to ReportFailure. The
 * System and Devices variants of Secure and Release differ only in the path text sent.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers
{
    [Route("api/Tesira")]
    public class SecurityController : SolsticeController
    {
        /// <summary>
        /// Answers GET api/Tesira/System/Security/Secure/IsControlled/{id}, with the id taken from
        /// the route.
        /// </summary>
        [HttpGet("System/[controller]/Secure/IsControlled/{id}")]
        public IActionResult IsControlledDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                // Guid.TryParseExact with "D" needs 32 hex digits in 8-4-4-4-12 groups. A null
                // header, any other layout or Guid.Empty stops the request with 400 before
                // anything is forwarded.
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }
                // The id is sent as DeviceId. The {id} inside the Command string is not
                // substituted and stays literal text.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Get.ToString() + " /api/Tesira/System/Security/Secure/IsControlled/{id}", SessionId = g, DeviceId = id }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // The exception is neither logged nor rethrown here, so the client sees only
                // status 500.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }

        /// <summary>
        /// Takes the same inputs as IsControlledDevice; only the POST verb and the Secure path in
        /// Command change.
        /// </summary>
        [HttpPost("System/[controller]/Secure/{id}")]
        public IActionResult SecureTesiraSystem([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }
                // The command names the System path, which is the only thing that separates it
                // from SecureTesiraDevice.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Tesira/System/Security/Secure/{id}", SessionId = g, DeviceId = id }).Result;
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
        /// Release mirrors Secure with identical validation and fields.
        /// </summary>
        [HttpPost("System/[controller]/Release/{id}")]
        public IActionResult ReleaseTesiraSystem([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }
                // Only the Release segment of the Command path differs from SecureTesiraSystem.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Tesira/System/Security/Release/{id}", SessionId = g, DeviceId = id }).Result;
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
        /// The route has no id, so the session GUID is the only input that is checked.
        /// </summary>
        [HttpGet("System/[controller]/ControlledDevices")]
        public IActionResult GetControlledDevices([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");
                // The command carries just the session, with no DeviceId field.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Get.ToString() + " /api/Tesira/System/Security/ControlledDevices", SessionId = g }).Result;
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
        /// This is the Devices variant: its route and Command path use Devices instead of System,
        /// while the DeviceId field stays the same.
        /// </summary>
        [HttpPost("Devices/[controller]/Secure/{id}")]
        public IActionResult SecureTesiraDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Tesira/Devices/Security/Secure/{id}", SessionId = g, DeviceId = id }).Result;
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
        /// Pairs with SecureTesiraDevice and uses the Release segment in both the route and the
        /// Command path.
        /// </summary>
        [HttpPost("Devices/[controller]/Release/{id}")]
        public IActionResult ReleaseTesiraDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Tesira/Devices/Security/Release/{id}", SessionId = g, DeviceId = id }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // Any failure, including a fault while waiting on the task, returns a bare 500.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
