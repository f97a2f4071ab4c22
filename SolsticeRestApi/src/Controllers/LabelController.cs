using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// Each action forwards to the manager through its own helper; every helper returns code 0 and
	/// an empty response when DoWork throws.
	/// </summary>
	[Route("api/Label")]
	public class LabelController : SolsticeController
	{
		/// <summary>
		/// Only the outer package is null-checked; a null Label inside it is serialized as "null"
		/// and left to the manager.
		/// </summary>
		[HttpPost]
		public IActionResult Create([FromHeader(Name = "SessionId")] string sessionId, [FromBody] CreateLabelPackage label)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// we should have a label model, so return 400 if it's missing
				if (label == null)
					return BadRequest("forgot label data");

				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToCreateLabel(loginToken, label.Label).Result;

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
		/// The id is sent as labelId; the command text uses the literal "id" rather than the value.
		/// </summary>
		[HttpGet("{id}")]
		public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// ensure we have a valid label id
				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot label id");

				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToGetLabel(loginToken, id).Result;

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
		/// Like Create, a present package with a null Label is still forwarded.
		/// </summary>
		[HttpPut]
		public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] UpdateLabelPackage label)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// we should have a label model, so return 400 if it's missing
				if (label == null)
					return BadRequest("forgot label data");

				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToUpdateLabel(loginToken, label.Label).Result;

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
		/// Same id handling as Get, under a DELETE command.
		/// </summary>
		[HttpDelete("{id}")]
		public IActionResult Delete([FromHeader(Name = "SessionId")] string sessionId, string id)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// ensure we have a valid label id
				if (string.IsNullOrEmpty(id))
					return BadRequest("forgot label id");

				(bool Succeeded, int Code, string Response, Dictionary<string, string> Values) tuple = AskManagerToDeleteLabel(loginToken, id).Result;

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
		/// Serializes the label into jsonObject so the manager receives it as one string.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToCreateLabel(Guid loginToken, CreateLabelModel labelModelData)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.PostLabel,
					loginToken = loginToken,
					jsonObject = JsonConvert.SerializeObject(labelModelData)
				};

				// Ask Manager to create Label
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

		/// <summary>
		/// The command text ends in the literal "id"; the value goes in labelId.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToGetLabel(Guid loginToken, string labelId)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.GetLabel,
					loginToken = loginToken,
					labelId = labelId
				};

				// Ask Manager to get label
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

		/// <summary>
		/// Payload shape matches create: login token plus the serialized model.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToUpdateLabel(Guid loginToken, UpdateLabelModel updateLabelModel)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.PutLabel,
					loginToken = loginToken,
					jsonObject = JsonConvert.SerializeObject(updateLabelModel)
				};

				// Ask Manager to update label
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

		/// <summary>
		/// Uses the same labelId field as Get, so both commands carry the id the same way.
		/// </summary>
		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToDeleteLabel(Guid loginToken, string labelId)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.DeleteLabel,
					loginToken = loginToken,
					labelId = labelId
				};

				// Ask Manager to delete label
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
