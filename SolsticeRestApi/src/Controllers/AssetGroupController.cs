using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// Every action forwards to the manager; a non-200 result from the manager becomes a
	/// ReportFailure response rather than a success.
	/// </summary>
	[Route("api/AssetGroup")]
	public class AssetGroupController : SolsticeController
	{
		[HttpGet]
		public IActionResult GetAssetGroups([FromHeader(Name = "SessionId")] string sessionId)
		{
			return SendRequestToManager(sessionId, ManagerApi.GetAssetGroup, null, true);
		}

		[HttpPost]
		public IActionResult PostAssetGroup([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AssetGroupPostPackage assetGroupPackage)
		{
			return SendRequestToManager(sessionId, ManagerApi.PostAssetGroup, assetGroupPackage?.AssetGroupInfo);
		}

		[HttpPut]
		public IActionResult PutAssetGroup([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AssetGroupPutPackage assetGroupPackage)
		{
			return SendRequestToManager(sessionId, ManagerApi.PutAssetGroup, assetGroupPackage?.AssetGroupInfo);
		}

        [HttpPut("Assign")]
        public IActionResult AssignAssetGroup([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AssetGroupAssignPackage assetAssignPackage)
		{
			return SendRequestToManager(sessionId, ManagerApi.AssignAssetGroup, assetAssignPackage?.AssignGroupInfo);
		}

		[HttpDelete]
		public IActionResult DeleteAssetGroup([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AssetGroupDeletePackage assetGroupPackage)
		{
			return SendRequestToManager(sessionId, ManagerApi.DeleteAssetGroup, assetGroupPackage?.AssetGroupInfo);
		}


		/// <summary>
		/// allowNullModel defaults to false; only the GET, which sends no model, passes true.
		/// </summary>
		private IActionResult SendRequestToManager(string sessionId, string apiCommand, object model, bool allowNullModel = false)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// we should have a model, so return 400 for this problem any commands that need a model just do not allow null models
				if (model == null && !allowNullModel)
					return BadRequest("forgot data");

				// Blocking on .Result keeps the action synchronous; any exception from the task
				// surfaces wrapped and lands in the 500 catch below.
				ManagerDoWorkResult tuple = AskManagerToWork(loginToken, apiCommand, model).Result;

				// A default result from AskManagerToWork has Succeeded false and Code 0, so a
				// manager failure reaches ReportFailure with code 0, which it answers with a 500.
				if (tuple.Succeeded == true)
					return Ok(tuple.Data);
				else
					return ReportFailure(tuple.Values, tuple.Code, tuple.Data);
			}
			catch (Exception Ex)
			{
				// Undefined Server Error -- 500 error
				return StatusCode(500);
			}
		}

		private async Task<ManagerDoWorkResult> AskManagerToWork(Guid loginToken, string command, object model)
		{
			try
			{
				// Package data for manager
				object requestWorkPackage;
				// With no model the package omits jsonObject entirely, so the manager sees two
				// properties instead of an empty payload.
				if(model == null)
                    requestWorkPackage = new { command, loginToken };
                else
                    requestWorkPackage = new { command, loginToken, jsonObject = JsonConvert.SerializeObject(model) };

                // Ask Manager to do this work
                ManagerWorker manager = new ManagerWorker();
				var tuple = await manager.DoWork(requestWorkPackage);

				return new ManagerDoWorkResult
				{
					Succeeded = tuple.Code == 200,
					Code = tuple.Code,
					Data = tuple.Response,
					Values = tuple.Values
				};

			}
			catch (Exception Ex)
			{
				// Manager had a failure -- Failed Request
			}

			// Reached only when DoWork throws; the default result carries Code 0 and whatever
			// defaults ManagerDoWorkResult gives Data and Values.
			return new ManagerDoWorkResult();

		}

	}
}
