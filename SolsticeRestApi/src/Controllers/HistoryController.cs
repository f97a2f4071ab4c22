using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json; //to better serialize the LogQueryModel objects

using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// A PUT carries the history query because the query model is sent in the body.
	/// </summary>
	[Route("api/[controller]")]
	public class HistoryController : SolsticeController
	{
		[HttpPut]     //HTTP:PUT
		public IActionResult UpdateHistory([FromHeader(Name = "SessionId")] string sessionId, [FromBody] LogQueryModelPackage logQueryData)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// A body with a null LogQueryModel passes this check and is serialized as the JSON
				// text "null".
				if (logQueryData == null)
					return BadRequest("forgot query information");
				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToQueryHistoryLog(loginToken, logQueryData.LogQueryModel).Result;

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
		/// Returns (false, 0, "", empty) when DoWork throws, which the caller reports through
		/// ReportFailure with code 0.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToQueryHistoryLog(Guid loginToken, LogQueryModel logQueryModel)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.UpdateHistory,
					loginToken = loginToken,
					jsonObject = JsonConvert.SerializeObject(logQueryModel)      //must be handled differently as it is an object
				};

				// Ask Manager to do work
				ManagerWorker manager = new ManagerWorker();
				var tuple = await manager.DoWork(requestWorkPackage);

				return (tuple.Code == 200, tuple.Code, tuple.Response, tuple.Values);

			}
			catch (Exception Ex)
			{
				// Manager had a failure -- Failed Request
			}

			return (false, 0, string.Empty, new Dictionary<string, string>());
		}
	}
}
