using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Solstice.Common.Models;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// This controller will allow interactions with the current user.
	/// </summary>
	[Route("api/User")]
	public class UserController : SolsticeController
	{
		/// <summary>
		/// Creates a local user.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="user">the user to create</param>
		/// <returns>
		/// The following status codes can be returned:
		/// 200 - OK - The request was successfully processed.
		/// 400 - BadRequest - The request could not be processed due to an invalid request, errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions, errors are indicated in the response data.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		[HttpPost]
		public IActionResult Create([FromHeader(Name = "SessionId")] string sessionId,
														[FromBody] CreateLocalUserPackage user)
		{
			try
			{
				// A missing, malformed or all-zero session header fails before any worker is
				// created.
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				// Only the package is null-checked; a null LocalUser inside it is still serialized
				// and sent.
				if (user == null)
					return BadRequest("forgot data");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) = AskManagerToCreateUser(loginIdentifier, user.LocalUser).Result;

				// Creation returns an empty 200; the worker's response text is dropped.
				if (requestSuccessful)
					return Ok();

				// ReportFailure receives the worker's status code, or 0 when the helper swallowed
				// an exception.
				return ReportFailure(errors, statusCode, responseMessage);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Gets the information for a specific user.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="id">the user's id</param>
		/// <returns></returns>
		[HttpGet("{id}")]
		public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot user id");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) = AskManagerToGetUser(loginIdentifier, id).Result;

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
		/// Updates a local user.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="user">the user to update</param>
		/// <returns>
		/// The following status codes can be returned:
		/// 200 - OK - The request was successfully processed with results in the response data.
		/// 400 - BadRequest - The request could not be processed due to an invalid request, errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions, errors are indicated in the response data.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		[HttpPut]
		public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId,
														[FromBody] UpdateLocalUserPackage user)
		{
			try
			{
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				if (user == null)
					return BadRequest("forgot data");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) = AskManagerToUpdateUser(loginIdentifier, user.LocalUser).Result;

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
		/// Deletes a specific user.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="id">the user's id</param>
		/// <returns></returns>
		[HttpDelete("{id}")]
		public IActionResult Delete([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot user id");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) = AskManagerToDeleteUser(loginIdentifier, id).Result;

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
		/// Deprecated. The replacements to this method are `Get` and `ExtractUserInfo`.
		/// </summary>
		/// <param name="sessionId">ID of the authorized session</param>
		/// <param name="userName">ID of the user to get</param>
		/// <returns>User preferences and role</returns>
		[ObsoleteAttribute("WARNING! This function has been deprecated.", false)]
		[HttpGet("Info")]
		public IActionResult GetUserInfo([FromHeader(Name = "SessionId")] string sessionId, string userName)
		{
			// Skips this controller's own checks; SendRequest gets the raw session header and user
			// name.
			return SendRequest(sessionId, ManagerApi.GetUserInfo, userName, false);
		}

		/// <summary>
		/// Gets the information by payload. Resolves the previous limitation with using "username" in GetUserInfo.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="extractUserInfoRequestPackage"></param>
		/// <returns></returns>
		[HttpPost("ExtractInfo")]
		public IActionResult ExtractUserInfo([FromHeader(Name = "SessionId")] string sessionId,
												[FromBody] ExtractUserInfoRequestPackage extractUserInfoRequestPackage)
		{
			try
			{
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				// Both the package and its inner request must be present before UserName is read.
				if (extractUserInfoRequestPackage == null || extractUserInfoRequestPackage.ExtractUserInfoRequest == null)
					return BadRequest("no user request data provided");

				string userName = extractUserInfoRequestPackage.ExtractUserInfoRequest.UserName;
				if (string.IsNullOrEmpty(userName))
					return BadRequest("no username provided");

				// Reuses the worker request of the obsolete GetUserInfo, so both routes behave
				// alike once the name is taken from the body.
				return SendRequest(sessionId, ManagerApi.GetUserInfo, userName, false);
			}
			catch (Exception)
			{
				return StatusCode(500);
			}
		}

		/// <summary>
		/// Updates a users info
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <param name="info"></param>
		/// <returns></returns>
		[HttpPut("info")]
		public IActionResult UpdatePreferences([FromHeader(Name = "SessionId")] string sessionId, [FromBody] PutUserPreferencesPackage info)
		{
			// A missing body makes info null, which SendRequest refuses as missing data.
			return SendRequest(sessionId, ManagerApi.PutUserInfo, info?.Preferences, false);
		}

		#region Private Functions

		/// <summary>
		/// Success means exactly 200 from the worker; any other code, such as 202, counts as
		/// failure.
		/// </summary>
		private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToCreateUser(Guid loginToken, CreateLocalUserModel createLocalUserModel)
		{
			try
			{
				ManagerWorker managerWorker = new ManagerWorker();
				// The model is sent as JSON text; the worker decodes it.
				var response = await managerWorker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.CreateUser, loginToken, JsonConvert.SerializeObject(createLocalUserModel)));
				return new(response.Item2 == 200, response.Item2, response.Item3, response.Item4);
			}
			catch (Exception)
			{ }
			// An exception is swallowed and reported as failure with status code 0, an empty
			// message and no errors.
			return new(false, 0, string.Empty, new());
		}

		private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToGetUser(Guid loginToken, string userId)
		{
			try
			{
				ManagerWorker managerWorker = new ManagerWorker();
				// The request name keeps the literal "id"; the actual user id travels as a
				// separate argument.
				var response = await managerWorker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.GetUser, loginToken, userId));
				return new(response.Item2 == 200, response.Item2, response.Item3, response.Item4);
			}
			catch (Exception)
			{ }
			// A failed call yields (false, 0, "", empty errors), never an exception to the caller.
			return new(false, 0, string.Empty, new());
		}

		private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToUpdateUser(Guid loginToken, UpdateLocalUserModel updateLocalUserModel)
		{
			try
			{
				ManagerWorker managerWorker = new ManagerWorker();
				var response = await managerWorker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.UpdateUser, loginToken, JsonConvert.SerializeObject(updateLocalUserModel)));
				return new(response.Item2 == 200, response.Item2, response.Item3, response.Item4);
			}
			catch (Exception)
			{ }
			return new(false, 0, string.Empty, new());
		}

		private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToDeleteUser(Guid loginToken, string userId)
		{
			try
			{
				ManagerWorker managerWorker = new ManagerWorker();
				// As with the get request, the literal "id" in the name is matched by the worker,
				// with the id passed separately.
				var response = await managerWorker.DoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.DeleteUser, loginToken, userId));
				return new(response.Item2 == 200, response.Item2, response.Item3, response.Item4);
			}
			catch (Exception)
			{ }
			return new(false, 0, string.Empty, new());
		}

		#endregion Private Functions
	}
}
