using MelnoNia.Framework.Models;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers;

/// <summary>
/// <see cref="DeviceVoIPController"/> provides the core services of the SolsticeRestAPI that
/// are associated with Device VoIP features.
/// </summary>
[Route("api/[controller]")]
public class DeviceVoIPController : SolsticeController
{
    /// <summary>
    /// <see cref="IsVoipCapable(string, string, CredentialsPackage)"/> returns a value indicating
    /// whether a managed device is capable of Voice over Internet Protocol (VoIP) communications or not.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the device serial number key identifier.</param>
    /// <param name="credentialsPackage">
    /// If not null, contains administrator credentials to be used for authentication if the
    /// device has not been previously authenticated with this client session's account.  This
    /// parameter is is typically omitted, and only supplied if the device has been previously
    /// added to the managed device database using administrator credentials.
    /// </param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned and contains the response from the service manager
    /// if successfull.
    /// Otherwise one of the following <see cref="IActionResult"/> values are returned:
    /// <see cref="BadRequestObjectResult"/> - if the parameters are invalid.  Check that the
    /// session ID is not empty and is a valid Guid (Globally Unique Identifier) string
    /// representation.  Check that the device identifier is not empty, and not null.
    /// Any other value means a potentially serious internal error occurred on the server.
    /// </returns>
    [HttpPost("Capability/{id}")]
    public IActionResult IsVoipCapable
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id, [FromBody] CredentialsPackage? credentialsPackage
    )
    {
        // Any exception below, including one surfacing from the blocking wait on the manager call,
        // becomes a bare 500 with no body, so the client cannot tell an internal failure from the
        // manager's own replies.
        try
        {
            // Only the hyphenated "D" form of a Guid is accepted, so a session ID sent with
            // braces, parentheses or no hyphens is rejected even though it names a valid Guid; the
            // all-zero Guid is also refused.
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id");
            }

            // Empty credentials are sent when the body is absent, so the manager always receives a
            // Username and Password field and must treat empty strings as "use the session's
            // existing authentication".
            CredentialsModel credentials = new CredentialsModel() 
            { 
                UserName = string.Empty,
                Password = string.Empty 
            };
            if (credentialsPackage != null && credentialsPackage.Credentials != null)
            {
                credentials.UserName = credentialsPackage.Credentials.UserName;
                credentials.Password = credentialsPackage.Credentials.Password;
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToCheckIfDeviceIsVoIPCapable(loginToken, id, credentials).Result;

            // Success means the manager replied with 200 exactly; any other 2xx code is reported
            // as a failure.
            if (success)
            {
                return Ok(message);
            }

            // The manager's status code, message and error list are handed to the shared failure
            // reporter, so this action can return whatever status the manager chose.
            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
    }

    /// <summary>
    /// <see cref="GetConfigurationData(string, string, CredentialsPackage)"/> asynchronously
    /// requests the configuration data for the device identified by the given device identifier.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the device serial number key identifier.</param>
    /// <param name="credentialsPackage">
    /// If not null, contains administrator credentials to be used for authentication if the
    /// device has not been previously authenticated with this client session's account.  This
    /// parameter is is typically omitted, and only supplied if the device has been previously
    /// added to the managed device database using administrator credentials.
    /// </param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned indicating success; otherwise one of the
    /// following <see cref="IActionResult"/> values are returned:
    /// <see cref="BadRequestObjectResult"/> - if the parameters are invalid.  Check that the
    /// session ID is not empty and is a valid Guid (Globally Unique Identifier) string
    /// representation.  Check that the device identifier is not empty, and not null.
    /// Any other value means a potentially serious internal error occurred on the server.
    /// </returns>
    [HttpPost("Configuration/{id}")]
    public IActionResult GetConfigurationData
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id, [FromBody] CredentialsPackage? credentialsPackage
    )
    {
        // Same validation and credential defaulting as the capability check; only the manager
        // route differs.
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie"); // client programming error; exception.
            }

            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id"); // client programming error; exception.
            }

            CredentialsModel credentials = new CredentialsModel()
            {
                UserName = string.Empty,
                Password = string.Empty
            };
            if (credentialsPackage != null && credentialsPackage.Credentials != null)
            {
                credentials.UserName = credentialsPackage.Credentials.UserName;
                credentials.Password = credentialsPackage.Credentials.Password;
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerForVoIPConfiguration
                (
                    loginToken, id, credentials
                ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception) // protect against a mysterious crash.
        {
            return StatusCode(500);
        }
    }

    /// <summary>
    /// <see cref="SetConfigurationData(string, string, DeviceVoIPSetConfigurationPackage)"/>
    /// asynchronously requests the application of the provided configuration data to the device
    /// identified by the given device identifier.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the device serial number key identifier.</param>
    /// <param name="voIPConfigurationUpdatePackage">
    /// contains the device configuration data to be applied to the device's configuration.
    /// </param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned indicating success; otherwise one of the
    /// following <see cref="IActionResult"/> values are returned:
    /// <see cref="BadRequestObjectResult"/> - if the parameters are invalid.  Check that the
    /// session ID is not empty and is a valid Guid (Globally Unique Identifier) string
    /// representation.  Check that the device identifier is not empty, and not null.
    /// Any other value means a potentially serious internal error occurred on the server.
    /// </returns>
    [HttpPut("Configuration/{id}")]
    public IActionResult SetConfigurationData
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id, [FromBody] DeviceVoIPSetConfigurationPackage voIPConfigurationUpdatePackage
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id");
            }

            // The package is checked for null, but its VoIPConfigurationUpdateData member is not,
            // so a null member is serialized and passed on to the manager as JSON null.
            if (voIPConfigurationUpdatePackage == null)
            {
                return BadRequest("forgot data");
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToUpdateVoIPConfiguration
                (
                    loginToken, id, voIPConfigurationUpdatePackage.VoIPConfigurationUpdateData
                ).Result;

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

    /// <summary>
    /// <see cref="AskManagerToCheckIfDeviceIsVoIPCapable(Guid, string, CredentialsModel)"/>
    /// asynchronously requests an indication of the device's capability to transmit or receive VoIP
    /// information.  It contacts the service manager using the /api/DeviceVoIP/Capability Web API
    /// route.  The results received from the service manager are encapsulated in the return value
    /// tuple.
    /// </summary>
    /// <param name="loginToken">
    /// is the client user session identifier that determines the authority, and permissions.
    /// </param>
    /// <param name="deviceSerialNumber">is the device identifier (serial number).</param>
    /// <param name="credentials">is the device's logon credentials.</param>
    /// <returns>asynchronous operation; on its completion returns a tuple containing:
    /// 1) bool - true for success, false for failure.
    /// 2) int - the HTTP status code, usually indicating the type of failure that occurred.
    /// 3) string - the JSON response body from the service manager.
    /// </returns>
    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToCheckIfDeviceIsVoIPCapable(Guid loginToken, string deviceSerialNumber,
        CredentialsModel credentials)
    {
        // Any exception in this helper is swallowed and turned into the failure tuple below, so
        // the caller sees success false with status code 0 rather than an exception.
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.GetVoipCapability,
                    Token = loginToken,
                    DeviceSerialNumber = deviceSerialNumber,
                    Username = credentials.UserName,
                    Password = credentials.Password
                });

            // The worker's own success flag is ignored; only an HTTP 200 from the manager counts
            // as success.
            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        // Status code 0 marks a failure that never produced a manager reply; the empty error list
        // keeps the caller free of null checks.
        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    /// <summary>
    /// <see cref="AskManagerForVoIPConfiguration(Guid, string, CredentialsModel)"/> asynchronously
    /// requests the VoIP configuration data for the device identified by the given device identifier
    /// from the service manager.  It contacts the service manager using the 
    /// /api/DeviceVoIP/Configuration/{id} Web API route.  Results received from the service manager
    /// are encapsulated in the return value tuple.
    /// </summary>
    /// <param name="loginToken">
    /// is the client user session identifier that determines the authority, and permissions.
    /// </param>
    /// <param name="deviceSerialNumber">is the device identifier (serial number).</param>
    /// <param name="credentials">is the device's logon credentials.</param>
    /// <returns>asynchronous operation; on its completion returns a tuple containing:
    /// 1) bool - true for success, false for failure.
    /// 2) int - the HTTP status code, usually indicating the type of failure that occurred.
    /// 3) string - the JSON response body from the service manager.
    /// </returns>
    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerForVoIPConfiguration(Guid loginToken, string deviceSerialNumber,
        CredentialsModel credentials)
    {
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.GetVoipConfigurationData,
                    Token = loginToken,
                    DeviceSerialNumber = deviceSerialNumber,
                    Username = credentials.UserName,
                    Password = credentials.Password
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    /// <summary>
    /// <see cref="AskManagerToUpdateVoIPConfiguration(Guid, string, DeviceVoIPConfigurationModel)"/>
    /// asynchronously requests that the VoIP configuration data for the device identified by the
    /// given device identifier be changed to the provided configuration model values.  It contacts
    /// the service manager using the /api/DeviceVoIP/Configuration/{id} Web API route.  Results
    /// received from the service manager are encapsulated in the return value tuple.
    /// </summary>
    /// <param name="loginToken">
    /// is the client user session identifier that determines the authority, and permissions.
    /// </param>
    /// <param name="deviceSerialNumber">is the device identifier (serial number).</param>
    /// <param name="voIPConfigurationUpdateModel">
    /// contains the device configuration data needed to fulfill this request.
    /// </param>
    /// <returns>asynchronous operation; on its completion returns a tuple containing:
    /// 1) bool - true for success, false for failure.
    /// 2) int - the HTTP status code, usually indicating the type of failure that occurred.
    /// 3) string - the JSON response body from the service manager.
    /// </returns>
    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToUpdateVoIPConfiguration(Guid loginToken, string deviceSerialNumber,
        DeviceVoIPConfigurationModel voIPConfigurationUpdateModel)
    {
        try
        {
            // The configuration model is serialized to JSON here and sent under the field name
            // Credentials, so the manager must read that field as configuration data rather than a
            // user name and password.
            string voIPConfigurationUpdateModelJson =
                JsonConvert.SerializeObject(voIPConfigurationUpdateModel);

            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = await worker.DoWork(new
                {
                    Route = ManagerApi.SetVoipConfigurationData,
                    Token = loginToken,
                    DeviceSerialNumber = deviceSerialNumber,
                    Credentials = voIPConfigurationUpdateModelJson
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }
}
