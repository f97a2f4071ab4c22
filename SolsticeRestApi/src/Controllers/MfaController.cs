/*
 * Exposes the multi-factor authentication endpoints under api/Mfa and forwards each request to the
 * manager backend through AskManagerToDoWork, which is inherited from SolsticeController. Each
 * request is tagged with a ManagerApi request kind and carries a session token, user credentials
 * or body data. Every action follows the same path: validate the input, build the request, block
 * on the task's Result, then return Ok(content) on success or pass errors, httpCode and content to
 * ReportFailure. Only two actions take credentials instead of a session: the POST MfaFormats/User
 * overload and VerifyUser. Any exception thrown inside an action becomes a bare 500 with no body.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;
using MelnoNia.Framework.Models;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class MfaController : SolsticeController
    {
        private string GetSettingsResultString => "Result of verify user: ";

        /// <summary>
        /// The credentials overload answers POST api/Mfa/MfaFormats/User, so it can be called
        /// before any session exists; the GET overload below is chosen by verb and route.
        /// </summary>
        [HttpPost("MfaFormats/User")]
        public IActionResult MfaFormats([FromBody] CredentialsModel credentials)
        {
            try
            {
                // A null body makes credentials?.UserName null, so the first test is true and
                // credentials.Password is never read; an empty user name or password is rejected
                // the same way.
                if (string.IsNullOrEmpty(credentials?.UserName) || string.IsNullOrEmpty(credentials.Password))
                    return BadRequest("No credentials provided.");

                // Result blocks the request thread until the manager replies, and a fault in the
                // task surfaces as an exception that the catch below turns into a 500.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAFormats, UserName = credentials.UserName, Password = credentials.Password }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                // The exception is not logged or returned, so the caller sees only the status
                // code.
                return StatusCode(500);
            }
        }

        /// <summary>
        /// The session-based overload uses the SessionId header as the login token instead of a
        /// user name and password.
        /// </summary>
        [HttpGet("MfaFormats")]
        public IActionResult MfaFormats([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                // Format "D" takes only 32 hex digits in 8-4-4-4-12 hyphenated groups; for example
                // "6f9619ff-8b86-d011-b42d-00c04fc964ff" passes, while the same digits without
                // hyphens or in braces fail. A null header also fails, and all zeros parses but is
                // rejected as Guid.Empty.
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAFormatsCurrent, LoginToken = validGuid }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("EnableMfa/SMS")]
        public IActionResult EnableMfaSMS([FromHeader(Name = "SessionId")] string sessionId, [FromBody] EnableMfaSMSModel enableMfa)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // The body goes to the manager as a JSON string, and a missing body is not
                // rejected here because it serializes to the JSON literal null.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAEnableSMS, LoginToken = validGuid, SmsData = JsonConvert.SerializeObject(enableMfa) }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("EnableMfa/Email")]
        public IActionResult EnableMfaEmail([FromHeader(Name = "SessionId")] string sessionId, [FromBody] EnableMfaEmailModel enableMfa)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAEnableEmail, LoginToken = validGuid, EmailData = JsonConvert.SerializeObject(enableMfa) }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// The mfaType route segment is forwarded as raw text, so checking it against known MFA
        /// types is left to the manager.
        /// </summary>
        [HttpPost("SetPrimaryMfa/{mfaType}")]
        public IActionResult SetPrimaryMfa([FromHeader(Name = "SessionId")] string sessionId, string mfaType)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFASetPrimary, LoginToken = validGuid, MfaType = mfaType }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("UserIsAuthorized")]
        public IActionResult UserIsAuthorized([FromHeader(Name = "SessionId")] string sessionId, string loginDevice)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // loginDevice is forwarded as bound and may be null when the request does not
                // supply it.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAIsAuthorized, LoginToken = validGuid, LoginDevice = loginDevice }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// This route has a single segment after api/Mfa, so it does not collide with the
        /// two-segment RemoveMfa/{username} route below.
        /// </summary>
        [HttpDelete("{mfaType}")]
        public IActionResult RemoveMfa([FromHeader(Name = "SessionId")] string sessionId, string mfaType)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFARemoveMfa, LoginToken = validGuid, MfaType = mfaType }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpDelete("RemoveMfa/{username}")]
        public IActionResult RemoveAllMethods([FromHeader(Name = "SessionId")] string sessionId, string username)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // The user name comes from the route and is paired with the caller's token;
                // nothing here compares it with the session's own user.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFARemoveAll, LoginToken = validGuid, UserName = username }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("MfaVerification/{mfaCode}")]
        public IActionResult MfaVerification([FromHeader(Name = "SessionId")] string sessionId, [FromBody] MfaVerificationModel model)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                // Unlike the other body-carrying actions, this one passes the bound model object
                // itself rather than a pre-serialized JSON string.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAVerification, LoginToken = validGuid, Verification = model }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpGet("MfaGlobal")]
        public IActionResult GetMfaGlobal([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAGetGlobal, LoginToken = validGuid }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("MfaGlobal")]
        public IActionResult SetMfaGlobal([FromHeader(Name = "SessionId")] string sessionId, [FromBody] MfaGlobalModel mfaGlobal)
        {
            try
            {
                bool hasSessionId = Guid.TryParseExact(sessionId, "D", out Guid validGuid) && validGuid != Guid.Empty;
                if (!hasSessionId)
                    return BadRequest("forgot session cookie");

                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFASetGlobal, LoginToken = validGuid, MfaGlobal = JsonConvert.SerializeObject(mfaGlobal) }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("Verification/User")]
        public IActionResult VerifyUser([FromBody] MfaVerificationCredentials verification)
        {
            try
            {
                // The explicit null test comes first, so a missing body is rejected before any of
                // its properties are read.
                if (verification == null || string.IsNullOrEmpty(verification.UserName) || string.IsNullOrEmpty(verification.Password))
                    return BadRequest("No credentials provided.");

                // The whole verification object, password included, is serialized into one JSON
                // string for the manager.
                var (success, httpCode, content, errors) = AskManagerToDoWork(new { Request = ManagerApi.MFAVerificationUser, Credentials = JsonConvert.SerializeObject(verification) }).Result;
                if (success)
                {
                    return Ok(content);
                }
                else
                {
                    return ReportFailure(errors, httpCode, content);
                }
            }
            catch (Exception e)
            {
                return StatusCode(500);
            }
        }
    }
}
