/*
 * Serves the api/Systems endpoints. Each action pins its path with a leading ~, which makes the
 * template absolute so it takes no controller-level prefix. Every action checks the SessionId
 * header, then any id and body, and forwards a command object to AskManagerToDoWork. It returns
 * 200 with the result on success or ReportFailure's response otherwise. Protect and Unprotect
 * carry an admin password read from different model fields, and they send the id as Id.
 */
using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Models;
using System;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers
{
    public class SystemsLegacyController : SolsticeController
    {
        /// <summary>
        /// Answers GET api/Systems and puts only the session GUID in the command.
        /// </summary>
        [HttpGet("~/api/Systems")]
        public IActionResult GetSystems([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("forgot session cookie");

                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Get.ToString() + " /api/Systems", SessionId = g }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }

        [HttpGet("~/api/Systems/{id}")]
        public IActionResult GetSystemInformation([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("forgot session cookie");
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot system id");
                }
                // The Command text reads /api/System/{id}, and the id itself is passed as
                // SystemId.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Get.ToString() + " /api/System/{id}", SessionId = g, SystemId = id }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }

        [HttpPut("~/api/Systems/{id}/protect")]
        public IActionResult Protect([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] NewPasswordPackage password)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("forgot session cookie");
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // The ?. checks on password and password.Password keep the next line from
                // dereferencing null. NewAdminPassword itself may still be null or empty and is
                // forwarded as is.
                if (password?.Password == null)
                {
                    return BadRequest("No admin password provided.");
                }
                // The password is sent as AdminPassword and the id as Id, not as SystemId or
                // DeviceId.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Put.ToString() + " /api/Systems/{id}/protect", SessionId = g, Id = id, AdminPassword = password.Password.NewAdminPassword }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }

        [HttpPut("~/api/Systems/{id}/unprotect")]
        public IActionResult Unprotect([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] ExistingPasswordPackage password)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("forgot session cookie");
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // This is the same guard as in Protect, but this body type carries
                // ExistingAdminPassword, and that field is what gets forwarded.
                if (password?.Password == null)
                {
                    return BadRequest("No admin password provided.");
                }
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Put.ToString() + " /api/Systems/{id}/unprotect", SessionId = g, Id = id, AdminPassword = password.Password.ExistingAdminPassword }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // Failures of any kind collapse to a bare 500.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
