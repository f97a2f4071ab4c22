/*
 * Reads and writes the LDAP configuration for a caller identified by a SessionId header, relaying
 * both operations to the manager through a ManagerWorker. Get returns the manager's data verbatim
 * when the status is 200. Set unwraps the posted package, serializes only its inner
 * LdapConfiguration, and answers with an empty 200 on success. Failures pass the manager's status,
 * data and errors to the inherited ReportFailure. Exceptions in the actions become a plain 500,
 * while exceptions inside the helpers become a failed result with status 0.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using MelnoNia.Framework.Utility;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/LdapConfiguration")]
    public class LdapConfigurationController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string? sessionId)
        {
            try
            {
                // The header must be a non-empty Guid in hyphenated "D" form; a null or malformed
                // value gets 400 and the manager is not called.
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) result = AskManagerToGetLdapConfigurationData(sessionIdGuid).Result;

                if (result.success)
                {
                    return Ok(result.data);
                }
                else
                {
                    return ReportFailure(result.errors, result.status, result.data);
                }
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        [HttpPost]
        public IActionResult Set([FromHeader(Name = "SessionId")] string? sessionId, [FromBody] LdapConfigurationDataPackage ldapConfiguration)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                
                // Only the outer package is checked here before its LdapConfiguration property is
                // passed to the helper.
                if (ldapConfiguration == null)
                {
                    return BadRequest("forgot data");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) result = AskManagerToSetLdapConfigurationData(sessionIdGuid, ldapConfiguration.LdapConfiguration).Result;

                if (result.success)
                {
                    // Any data the manager returned for a successful set is discarded, so the
                    // client gets 200 with no body.
                    return Ok();
                }
                else
                {
                    return ReportFailure(result.errors, result.status, result.data);
                }
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToGetLdapConfigurationData(Guid loginToken)
        {
            try
            {
                var worker = new ManagerWorker();
                (bool success, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, Guid>(ManagerApi.GetLdapConfiguration, loginToken));
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToSetLdapConfigurationData(Guid loginToken, LdapConfigurationDataModel ldapConfigurationData)
        {
            try
            {
                var worker = new ManagerWorker();
                (bool success, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.SetLdapConfiguration, loginToken, JsonConvert.SerializeObject(ldapConfigurationData)));
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            // Fallback after an exception in DoWork: success false, status 0, empty data and an
            // empty error dictionary.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
