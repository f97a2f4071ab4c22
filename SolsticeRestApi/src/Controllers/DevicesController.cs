/*
 * Exposes device operations over HTTP by forwarding each request to a manager process. Each action
 * checks the SessionId header, which must parse as a hyphenated GUID and not be empty, then checks
 * its route id or body in a fixed order and returns 400 with a short message at the first gap.
 * Valid input is packed into an anonymous object holding a command name, the login token and the
 * inputs, and the action blocks on the manager call's Result. PutGenericData uses its own private
 * helper; every other action calls the inherited AskManagerToDoWork. Only a manager code of 200
 * becomes Ok with the response text; any other code goes to ReportFailure, and an exception
 * becomes a bare 500.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using Solstice.Common.Models;

using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// [controller] resolves to "Devices", so every action here sits under api/Devices except
	/// RebootDevice, whose leading ~ route ignores this prefix.
	/// </summary>
	[Route("api/[controller]")]
	public class DevicesController : SolsticeController
	{
		/// <summary>
		/// Checks run in the order session, id, body, and the whole body model is serialized to
		/// JSON for the manager.
		/// </summary>
		[HttpPut("Extended/{id}")]
		public IActionResult PutGenericData([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] GenericPutDeviceModel updateModel)
		{
			// A fault surfacing through the blocking Result call lands in the catch below and is
			// answered with a plain 500 that has no body.
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// handle missing device id
				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot device id");

				// we should have an update model, so return 400 if it's missing
				if (updateModel == null)
					return BadRequest("forgot data");

				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToUpdateGenericDevice(loginToken, id, updateModel).Result;

				// Only code 200 counts as success; a manager answer of 404, for example, reaches
				// ReportFailure together with its values and response text.
				if (tuple.Succeeded)
					return Ok(tuple.Response);
				else
					return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
			}
			catch (Exception Ex)
			{
				// Undefined Server Error -- 500 error
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Serializes the model with Newtonsoft, asks a new ManagerWorker to do the work and turns
		/// its code, response and values into the named tuple.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToUpdateGenericDevice(Guid loginToken, string deviceId, GenericPutDeviceModel package)
		{
			// Any exception from serializing or from DoWork is swallowed by the catch below, so
			// this method returns the fallback tuple rather than throwing.
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.GenericSetDeviceInformation,
					loginToken = loginToken,
					deviceId = deviceId,
					jsonObject = JsonConvert.SerializeObject(package)
				};

				// Ask Manager to update device
				ManagerWorker manager = new ManagerWorker();
				// Succeeded is derived from the code alone, so a 201 or 204 from the manager would
				// count as a failure.
				var tuple = await manager.DoWork(requestWorkPackage);

				return (tuple.Code == 200, tuple.Code, tuple.Response, tuple.Values);

			}
			catch (Exception Ex)
			{
				// Manager had a failure -- Failed Request
			}

			// Fallback after a swallowed exception: Succeeded false, code 0, empty response and an
			// empty dictionary, so the caller passes code 0 and no values to ReportFailure.
			return (false, 0, string.Empty, new Dictionary<string, string>());

		}

        /// <summary>
        /// Add protection to the device
        /// </summary>
        /// <param name="sessionId">Value of cookie session identifier</param>
        /// <param name="id">Target device identifier</param>
        /// <param name="protect">Protect device model</param>
        /// <returns></returns>
        [HttpPost("protect/{id}")]
        public IActionResult Protect([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] UpdateDeviceProtectionModel protect)
        {
            // Prepended to every 400 message in this action, so a missing id answers "Could not
            // process Protect Device request: missing device id".
            string errorMessage = "Could not process Protect Device request: ";

            // The password is checked through the null-conditional on Credentials, so a body
            // without Credentials is rejected as having no password rather than throwing.
            try
            {
                // The "D" format needs 32 hex digits in hyphenated groups; a value in braces or
                // without hyphens fails and returns 400.
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                    return BadRequest(errorMessage + "no session cookie");

                // ensure we have a valid device identification
                if (string.IsNullOrEmpty(id))
                    return BadRequest(errorMessage + "missing device id");

                // if there is no model then fail with BadRequest
                if (protect == null)
                    return BadRequest(errorMessage + "missing or invalid information");

                // if we don't have a password that is a problem too
                if (string.IsNullOrEmpty(protect.Credentials?.Password))
                    return BadRequest(errorMessage + "no password provided.");

                // Package data for manager
                var requestWorkPackage = new
                {
                    command = "POST api/Devices/Protect/{id}",
                    loginToken = loginToken,
                    deviceId = id,
                    jsonObject = JsonConvert.SerializeObject(protect)
                };

                // Ask Manager to do the work
                var tuple = AskManagerToDoWork(requestWorkPackage).Result;

                // Report Results
                if (tuple.Succeeded)
                    return Ok(tuple.Response);
                else
                    return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
            }
            catch (Exception Ex)
            {
                // Undefined Server Error -- 500 error
                return StatusCode(500);
            }
        }

        /// <summary>
        /// The leading ~ makes this an absolute route, giving PUT api/Devices/{id}/Reboot.
        /// </summary>
        [HttpPut("~/api/Devices/{id}/Reboot")]
		public IActionResult RebootDevice([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage credentials)
		{
			// A missing body or missing Credentials is not rejected; it is replaced with empty
			// user name and password so the package below never holds null.
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// ensure we have a valid device id
				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot device id");

				// ensure we have valid credentials
				if (credentials?.Credentials == null)
					credentials = new CredentialsPackage { Credentials = new() { UserName = string.Empty, Password = string.Empty } };

				// The user name and password travel as separate fields of the package rather than
				// as a serialized model.
				var tuple = AskManagerToDoWork(new
				{
					command = ManagerApi.RebootDevice,
					loginToken = loginToken,
					deviceId = id,
					username = credentials.Credentials.UserName,
					password = credentials.Credentials.Password
				}).Result;

				// Success and failure are mapped the same way as in the other actions.
				if (tuple.Succeeded)
					return Ok(tuple.Response);
				else
					return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
			}
			catch (Exception Ex)
			{
				// Undefined Server Error -- 500 error
				return StatusCode(500);
			}
		}

        /// <summary>
        /// Unlike the other actions, the body is checked before the device id.
        /// </summary>
        [HttpPost("Secure/{id}")]
        public IActionResult SecureDevice([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] SecureSystemModel secure)
        {
            // Both 400 messages here begin with a capital letter, so clients comparing texts see
            // different wording from PutGenericData and RebootDevice.
            try
            {
                // handle missing session cookie
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                // ensure we have a body
                if (secure == null)
                    return BadRequest("No secure value");

                // ensure we have a valid device ID
                if (string.IsNullOrEmpty(id))
                    return BadRequest("Missing or invalid device id");

                // The command is a plain literal, so "{id}" stays in the text unchanged and the
                // device id is carried only in deviceId; only the Secure value of the body is
                // sent, not the whole model.
                var tuple = AskManagerToDoWork(new
                {
                    command = "POST api/Devices/Secure/{id}",
                    loginToken = loginToken,
                    secure = secure.Secure,
                    deviceId = id
                }).Result;

                if (tuple.Succeeded)
                    return Ok(tuple.Response);
                else
                    return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
            }
            catch (Exception Ex)
            {
                // Undefined Server Error -- 500 error
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Takes no route id and no body; the login token is the only input sent.
        /// </summary>
        [HttpGet("ControlledDevices")]
        public IActionResult GetControlledDevices([FromHeader(Name = "SessionId")] string sessionId)
        {
            // Only the session header is checked before the manager is asked.
            try
            {
                // handle missing session cookie
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                // The package holds just the command and the token.
                var tuple = AskManagerToDoWork(new
                {
                    command = ManagerApi.GetControlledDevicesExtended,
                    loginToken = loginToken
                }).Result;

                // The response text from the manager is returned unchanged on success.
                if (tuple.Succeeded)
                    return Ok(tuple.Response);
                else
                    return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
            }
            catch (Exception Ex)
            {
                // Undefined Server Error -- 500 error
                return StatusCode(500);
            }
        }

		/// <summary>
		/// Read-only query that sends the device id as deviceId with no body.
		/// </summary>
		[HttpGet("IsControlled/{id}")]
        public IActionResult IsControlledDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            // Session is checked before the id, so a request missing both reports the cookie.
            try
            {
                // handle missing session cookie
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                    return BadRequest("Forgot session cookie");

                // ensure we have a valid identifier
                if (string.IsNullOrEmpty(id))
                    return BadRequest("Forgot device id");

                // Uses the IsDeviceControlled command with the token and device id only.
                var tuple = AskManagerToDoWork(new
                {
                    command = ManagerApi.IsDeviceControlled,
                    loginToken = loginToken,
                    deviceId = id
                }).Result;

                // A non-200 answer goes to ReportFailure with the manager's values and code.
                if (tuple.Succeeded)
                    return Ok(tuple.Response);
                else
                    return ReportFailure(tuple.Values, tuple.Code, tuple.Response);
            }
            catch (Exception Ex)
            {
                // Undefined Server Error -- 500 error
                return StatusCode(500);
            }
        }
    }
}
