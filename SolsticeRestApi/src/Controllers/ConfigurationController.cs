using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Solstice.Common.Models;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// This controller will allow interactions for a device.
	/// </summary>
	[Route("api/Devices/Tesira/[controller]")]
	public class ConfigurationController : SolsticeController
	{
		/// <summary>
		/// Clears the device's configuration down to its initialization settings.
		/// </summary>
		/// <returns>
		/// The following status codes can be returned:
		/// 202 - Accepted - The request has been accepted and is queued for processing.
		///					Check QueryStatus to identify when this action has completed.
		/// 400 - Bad Request - The request could not be processed due to an invalid request,
		///					errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		/// <param name="sessionId">identifies the authenticated session in Designer, passed as an HTTP header
		/// parameter named 'SessionId'.</param>
		/// <param name="id">unique identifier for the device.</param>
		/// <param name="forceClearIfMissingServers">force the configuration to clear
		/// if the information is deleted on the device but not on Designer.</param>
		/// <param name="credentials">username and password credentials for authentication when connecting to the device.</param>
		[HttpPost("ClearConfiguration/{id}")]
		public IActionResult ClearConfiguration([FromHeader(Name = "SessionId")] string sessionId, string id,
			bool forceClearIfMissingServers, [FromBody] CredentialsPackage credentials)
		{
			try
			{
				#region Validation

				// Both checks share one message: unparsable header or all-zero Guid.
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier)
						|| loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot device id");

				// The null-conditional covers both a missing body and a body with no Credentials.
				if (credentials?.Credentials == null)
					return BadRequest("No Tesira credentials provided");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors)
					= AskManagerToDoWork(new Tuple<string, Guid, string, bool, string, string>(ManagerApi.TesiraConfigurationClear, loginIdentifier, id, forceClearIfMissingServers,
						credentials.Credentials.UserName, credentials.Credentials.Password)).Result;

				// Success returns 200 with the worker's text, even though the documentation lists
				// 202.
				if (success)
					return Ok(responseMessage);

				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				// Exceptions, including those rethrown from waiting on .Result, return a bare 500.
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Validates the devices known to Designer against those known to the Tesira DSP.
		/// </summary>
		/// <returns>
		/// The following status codes can be returned:
		/// 202 - Accepted - The request has been accepted and is queued for processing.
		///					Check QueryStatus to identify when this action has completed.
		/// 400 - Bad Request - The request could not be processed due to an invalid request,
		///					errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		/// <param name="sessionId">identifies the authenticated session in Designer, passed as an HTTP header
		/// parameter named 'SessionId'.</param>
		/// <param name="id">unique identifier for the device.</param>
		[HttpPost("Validate/{id}")]
		public IActionResult Validate([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier)
						|| loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot device id");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.TesiraConfigurationValidate, loginIdentifier, id)).Result;

				if (success)
					return Ok(responseMessage);

				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Gathers basic configuration information about the Tesira and identifies blocking situations to configuration.
		/// </summary>
		/// <returns>
		/// The following status codes can be returned:
		/// 202 - Accepted - The request has been accepted and is queued for processing.
		///					Check QueryStatus to identify when this action has completed.
		/// 400 - Bad Request - The request could not be processed due to an invalid request,
		///					errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		/// <param name="sessionId">identifies the authenticated session in Designer, passed as an HTTP header
		/// parameter named 'SessionId'.</param>
		/// <param name="id">unique identifier for the device.</param>
		/// <param name="credentials">username and password credentials for authentication when connecting to the device.</param>
		[HttpPost("GatherInfo/{id}")]
		public IActionResult GatherConfigurationInfo([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage credentials)
		{
			try
			{
				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier)
						|| loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot device id");

				// Credentials are required before the device is queried; the user name and
				// password are passed as separate arguments.
				if (credentials?.Credentials == null)
					return BadRequest("No Tesira credentials provided");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors)
					= AskManagerToDoWork(new Tuple<string, Guid, string, string, string>(ManagerApi.TesiraConfigurationGatherInfo, loginIdentifier, id,
						credentials.Credentials.UserName, credentials.Credentials.Password)).Result;

				if (success)
					return Ok(responseMessage);

				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Configures a device based on what it has in Designer.
		/// </summary>
		/// <returns>
		/// The following status codes can be returned:
		/// 202 - Accepted - The request has been accepted and is queued for processing.
		///					Check QueryStatus to identify when this action has completed.
		/// 400 - Bad Request - The request could not be processed due to an invalid request,
		///					errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		/// <param name="sessionId">identifies the authenticated session in Designer, passed as an HTTP header
		/// parameter named 'SessionId'.</param>
		/// <param name="id">unique identifier for the device.</param>
		/// <param name="configurationOptions">configuration options.</param>
		[HttpPost("Configure/{id}")]
		public IActionResult Configure([FromHeader(Name = "SessionId")] string sessionId, string id,
																 [FromBody] TesiraConfigurationOptionsClientPackage configurationOptions)
		{
			try
			{
				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier)
						|| loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot device id");

				// Only the package is checked; a null ConfigurationOptions inside it is serialized
				// as JSON null.
				if (configurationOptions == null)
					return BadRequest("Forgot configuration options");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new Tuple<string, Guid, string, string>(ManagerApi.TesiraConfigurationConfigure, loginIdentifier, id,
						JsonConvert.SerializeObject(configurationOptions.ConfigurationOptions))).Result;

				if (success)
					return Ok(responseMessage);

				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Queries the current status of a configuration for a specified device.
		/// </summary>
		/// <returns>
		/// The current configuration status of the device.
		/// </returns>
		/// <param name="sessionId">identifies the authenticated session in Designer, passed as an HTTP header
		/// parameter named 'SessionId'.</param>
		/// <param name="id">unique identifier for the device.</param>
		[HttpGet("QueryStatus/{id}")]
		public IActionResult QueryStatus([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier)
						|| loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot device id");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.TesiraConfigurationQueryStatus, loginIdentifier, id)).Result;

				if (success)
					return Ok(responseMessage);

				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}
	}
}
