using MelnoNia.DataModels;
using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Solstice.Common.Models;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// This controller will allow interactions with SystemInformation objects.
	/// </summary>
	[Route("api/[controller]")]
	public class SystemsController : SolsticeController
	{
		/// <summary>
		/// Gets all devices known by Designer as systems.
		/// </summary>
		/// <param name="sessionId">identifies the authenticated session in Designer;
		/// required by HTTP header 'SessionId'</param>
		/// <returns></returns>
		[HttpGet("Extended")]
		public IActionResult GetSystemsExtended([FromHeader(Name = "SessionId")] string sessionId)
		{
			try
			{
				// The log line is written before validation, so rejected requests are logged too.
				QuickLogger.WriteLog("[REST] GET /api/Systems/Extended", QuickLogger.LogTag.REST);

				// The session header must be a hyphenated 36-character Guid ("D" format) and not
				// all zeros; braces, no hyphens or an empty Guid are rejected here before any work
				// is queued.
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new RestApiRequestModel<string, Guid>(ManagerApi.GetSystemsExtended, loginIdentifier)).Result;

				// Success carries the worker's response text back as the body; any other outcome
				// goes through ReportFailure with the worker's status code and errors.
				if (requestSuccessful)
					return Ok(responseMessage);

				return ReportFailure(errors, statusCode, responseMessage);
			}
			catch (Exception)
			{
				// Any exception, including one surfaced by blocking on .Result, becomes a bare 500
				// with no body.
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Gets a system according to specified system id.
		/// </summary>
		/// <param name="sessionId">identifies the authenticated session in Designer;
		/// required by HTTP header 'SessionId'</param>
		/// <param name="id">the system's Guid</param>
		/// <returns></returns>
		[HttpGet("Extended/{id}")]
		public IActionResult GetSystemInformationExtended([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				// The raw id is logged as sent, before it is checked for null or empty.
				QuickLogger.WriteLog("[REST] GET /api/Systems/Extended/{id} for id=" + id, QuickLogger.LogTag.REST);

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				// Only null or empty is rejected here; the id is passed on as text without being
				// parsed as a Guid.
				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot system id");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.GetSystemInformationExtended, loginIdentifier, id)).Result;

				if (requestSuccessful)
					return Ok(responseMessage);

				return ReportFailure(errors, statusCode, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Sets device protection.
		/// </summary>
		/// <param name="sessionId">required; gets passed on as an HTTP header</param>
		/// <param name="id">system id (guid) to protect or unprotect</param>
		/// <param name="protect">protect info; passed in the request body</param>
		/// <returns></returns>
		[HttpPost("Protect/{id}")]
		public IActionResult Protect([FromHeader(Name = "SessionId")] string sessionId, string id,
												[FromBody] UpdateDeviceProtectionModel protect)
		{
			// Logging sits outside the try block; the null-conditional keeps a missing body from
			// throwing here.
			QuickLogger.WriteLog($"REST POST /api/Systems/Protect/{{id}} for {id}, protect = {protect?.Protect}", QuickLogger.LogTag.REST);

			try
			{
				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				// The body must be checked for null before its Credentials are read below.
				if (protect is null)
					return BadRequest("missing information");

				// A null Credentials object and an empty password are both rejected with the same
				// message.
				if (string.IsNullOrEmpty(protect.Credentials?.Password))
					return BadRequest("No password provided.");

				if (string.IsNullOrEmpty(id))
					return BadRequest("No system id provided.");

				#endregion Validation

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new Tuple<string, Guid, string, string>(ManagerApi.ProtectSystemExtended, loginIdentifier, id, JsonConvert.SerializeObject(protect))).Result;

				if (requestSuccessful)
					return Ok(responseMessage);

				return ReportFailure(errors, statusCode, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Secures or unsecures a specified system.
		/// </summary>
		/// <param name="sessionId">required; gets passed on as an HTTP header</param>
		/// <param name="id">system id (guid) to secure or unsecure</param>
		/// <param name="secure">secure info; passed in the request body</param>
		/// <returns></returns>
		[HttpPost("Secure/{id}")]
		public IActionResult SecureSystem([FromHeader(Name = "SessionId")] string sessionId, string id,
														[FromBody] SecureSystemModel secure)
		{
			try
			{
				// The null-conditional keeps logging from throwing before the null body check
				// runs.
				QuickLogger.WriteLog($"REST POST /api/Systems/Secure/{{id}} for {id}, protect = {secure?.Secure}", QuickLogger.LogTag.REST);

				#region Validation

				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("Forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("Forgot system id");

				if (secure is null)
					return BadRequest("Forgot secure");

				#endregion Validation

				(bool success, int result, string responseMessage, Dictionary<string, string> errors) =
					AskManagerToDoWork(new Tuple<string, Guid, string, string>(ManagerApi.SecureSystem, loginIdentifier, secure.Secure.ToString(), id)).Result;

				if (success)
					return Ok(responseMessage);

				// Failures report the worker's code and errors, not a fixed status.
				return ReportFailure(errors, result, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}
	}
}
