using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// This controller will allow interactions with all users on the system.
	/// </summary>
	[Route("api/Users")]
	public class UsersController : SolsticeController
	{
		/// <summary>
		/// Gets a collection of user information for all users.
		/// </summary>
		/// <param name="sessionId">Identifies this rest session, required by HTTP header 'SessionId'</param>
		/// <returns>
		/// The following status codes can be returned:
		/// 200 - OK - The request was successfully processed with results in the response data.
		/// 400 - BadRequest - The request could not be processed due to an invalid request, errors are indicated in the response errors.
		/// 401 - Unauthorized - Your session ID is not recognized. Please re-authenticate to obtain a new session ID.
		/// 403 - Forbidden - The operation could not be performed due to restrictions, errors are indicated in the response data.
		/// 404 - Not Found - This target object no longer exists.
		/// </returns>
		[HttpGet]
		public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
		{
			try
			{
				// The session header is parsed the same way as every other controller: "D" format
				// and not Guid.Empty.
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginIdentifier) || loginIdentifier == Guid.Empty)
					return BadRequest("forgot session cookie");

				(bool requestSuccessful, int statusCode, string responseMessage, Dictionary<string, string> errors) = AskManagerToGetUsers(loginIdentifier).Result;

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
		/// A new ManagerWorker is made per call; only a worker status of 200 counts as success.
		/// </summary>
		private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToGetUsers(Guid loginToken)
		{
			try
			{
				ManagerWorker managerWorker = new ManagerWorker();
				var response = await managerWorker.DoWork(new RestApiRequestModel<string, Guid>(ManagerApi.GetUsers, loginToken));
				return new(response.Item2 == 200, response.Item2, response.Item3, response.Item4);
			}
			catch (Exception)
			{ }
			// Exceptions become a failure tuple with status 0 instead of propagating.
			return new(false, 0, string.Empty, new());
		}
	}
}
