/*
 * Relays VoIP capability and configuration requests for a single device to the manager. The two
 * GET actions read an optional CredentialsPackage from the body. They send the user name and
 * password as separate tuple items and fall back to empty strings when no credentials arrive. The
 * PUT sends only the Data of a DataModelPackage, as JSON. Each action returns Ok with the
 * manager's Data on code 200 and maps any other code through ReportFailure.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using MelnoNia.Framework.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    public class DevicesExtendedVoIPController : SolsticeController
    {

        /// <summary>
        /// Returns VoIP capable value for the device.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device Id.</param>
        /// <param name="credentialsPackage">Device Credential Package.</param>
        /// <returns>Capabilities</returns>
        [HttpGet("api/Devices/Extended/VoIP/Capability/{id}")]
        public IActionResult IsVoipCapable([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage? credentialsPackage)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // The empty strings are defaults, so the manager gets both credential items even
                // when the body is absent or lacks Credentials.
                var credentials = new CredentialsModel
                {
                    UserName = string.Empty,
                    Password = string.Empty
                };
                // Both the package and its Credentials must be non-null; otherwise the empty
                // defaults are kept.
                if (credentialsPackage != null && credentialsPackage.Credentials != null)
                {
                    credentials.UserName = credentialsPackage.Credentials.UserName;
                    credentials.Password = credentialsPackage.Credentials.Password;
                }
                // The five items are, in order, the command, the session, the device id, the user
                // name and the password.
                var managerApi = new Tuple<string, Guid, string, string, string>
                    (ManagerApi.GetDeviceExtendedVoIPCapability, guidResult, id, credentials.UserName,
                        credentials.Password);

                var managerResult = AskManagerToDoWork(managerApi).Result;

                // Item3 is the manager's Data string, returned as the body on code 200.
                return managerResult.Item1 ? Ok(managerResult.Item3) : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }

            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Returns VoIP configuration data for the device.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device Id.</param>
        /// <param name="credentialsPackage">Device Credential Package.</param>
        /// <returns>Capabilities</returns>
        [HttpGet("api/Devices/Extended/VoIP/Configuration/{id}")]
        public IActionResult GetConfigurationData([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage? credentialsPackage)
        {
            try
            {
                Guid guidResult;
                if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                var credentials = new CredentialsModel
                {
                    UserName = string.Empty,
                    Password = string.Empty
                };
                if (credentialsPackage != null && credentialsPackage.Credentials != null)
                {
                    credentials.UserName = credentialsPackage.Credentials.UserName;
                    credentials.Password = credentialsPackage.Credentials.Password;
                }
                // Same layout as the capability request; only the command name differs.
                var managerApi = new Tuple<string, Guid, string, string, string>
                    (ManagerApi.GetDeviceExtendedVoIPConfiguration, guidResult, id, credentials.UserName,
                        credentials.Password);

                var managerResult = AskManagerToDoWork(managerApi).Result;

                return managerResult.Item1 ? Ok(managerResult.Item3) : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Sets VoIP configuration data in the device.
        /// </summary>
        /// <param name="sessionId">SessionId header value</param>
        /// <param name="id">Device Id.</param>
        /// <param name="biampVoIPUpdatePackage">Biamp VoIP Update Package.</param>
        /// <returns>Capabilities</returns>
        [HttpPut("api/Devices/Extended/VoIP/Configuration/{id}")]
        public IActionResult SetConfigurationData([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] DataModelPackage biampVoIPUpdatePackage)
        {
            // Validation runs outside the try, so only the serialization and the manager call are
            // guarded.
            Guid guidResult;
            if (!Guid.TryParseExact(sessionId, "D", out guidResult) || guidResult == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }
            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id");
            }
            var deviceId = id;
            // A null package is refused, but a package whose Data is null is still sent, as the
            // JSON text null.
            if (biampVoIPUpdatePackage == null)
            {
                return BadRequest("forgot data");
            }
            try
            {
                // Only Data is serialized, not the whole package.
                var managerApi = new Tuple<string, Guid, string, string>
                    (ManagerApi.PutDeviceExtendedVoIPConfiguration, guidResult, deviceId,
                        JsonConvert.SerializeObject(biampVoIPUpdatePackage.Data));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                return managerResult.Item1 ? Ok(managerResult.Item3) : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                
            }
            // Reached only when the try block threw; the empty catch falls through to this 500.
            return StatusCode(500);
        }
    }
}
