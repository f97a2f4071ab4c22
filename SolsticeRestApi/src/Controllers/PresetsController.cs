/*
 * Exposes preset endpoints under api/Presets. Each one checks the SessionId header and its other
 * inputs, then packs the request into an anonymous command object for AskManagerToDoWork, which is
 * inherited from SolsticeController. The action blocks on that call's task. A success flag gives
 * 200 with the result; otherwise ReportFailure builds the response from the returned headers,
 * status and result.
 */
using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Models;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class PresetsController : SolsticeController
    {
        [HttpPost("List/{id}")]
        public IActionResult GetPresetList([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage credentials)
        {
            try
            {
                // The header must be a hyphenated 8-4-4-4-12 hex GUID such as
                // 3f2504e0-4f89-11d3-9a0c-0305e82c3301. A null header, another layout or
                // Guid.Empty each return 400 before anything is forwarded.
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Could not process request: forgot session cookie");
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot system id");
                }
                if (credentials?.Credentials == null)
                {
                    return BadRequest("No credentials provided.");
                }
                // The {id} in the Command text stays literal template text, because the string is
                // not interpolated. The real id travels separately as SystemId, and the
                // credentials go as plain UserName and Password fields.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Presets/List/{id}", SessionId = g, SystemId = id, UserName = credentials.Credentials.UserName, Password = credentials.Credentials.Password }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                // Any exception, including one surfaced by blocking on .Result, becomes a bare 500
                // with no body.
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }

        }

        [HttpPost("Recall")]
        public IActionResult RecallPreset([FromHeader(Name = "SessionId")] string sessionId, [FromBody] TesiraPresetPackage presetInfo)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid g) || g == Guid.Empty)
                    return BadRequest("Could not process request: forgot session cookie");

                // presetInfo and its nested PresetInfo and Credentials are not checked for null. A
                // missing body or missing part therefore throws here and ends in the 500 below.
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Presets/Recall", SessionId = g, SystemId = presetInfo.PresetInfo.SystemId, PresetId = presetInfo.PresetInfo.PresetId, UserName = presetInfo.PresetInfo.Credentials.UserName, Password = presetInfo.PresetInfo.Credentials.Password }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
