using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
	[Route("api/[controller]")]
	public class BackupController : SolsticeController
    {
		/// <summary>
		/// Export sends "POST /api/Backup" to the manager even though the HTTP verb here is GET;
		/// the manager keys on the command text, not this verb.
		/// </summary>
		[HttpGet]
		public IActionResult Export([FromHeader(Name = "SessionId")] string sessionId)
		{
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				var tuple = AskManagerToExportData(loginToken).Result;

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
		/// Import sends "GET /api/Backup" to the manager; the command strings are swapped relative
		/// to the HTTP verbs, so keep them paired as written.
		/// </summary>
		[HttpPost]
		public async Task<IActionResult> Import([FromHeader(Name = "SessionId")] string sessionId)
		{
			// Stays empty when the uploaded file has zero length, so the manager then receives an
			// empty path alongside the document name.
			string tempFilePath = string.Empty;
			try
			{
				// handle missing session cookie
				if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
					return BadRequest("forgot session cookie");

				// Order matters: Request.Form throws on a non-form content type, so
				// HasFormContentType must be checked first.
				if (Request.HasFormContentType == false || Request.Form?.Files == null || Request.Form.Files.Any() == false)
					return BadRequest("forgot import document file");

				// we will only accept the first file in the form
				Microsoft.AspNetCore.Http.IFormFile documentFile = Request.Form.Files.FirstOrDefault();

				// write form file to local file --- if the file does not have a length then there is nothing to write
				if (documentFile.Length > 0)
				{
					// write the form file to a local temporary file for processing by the manager
					tempFilePath = Path.GetTempFileName();
					// The stream is closed before the manager is asked to read the file; the temp
					// file is deleted once the manager has answered.
					using (var stream = new FileStream(tempFilePath, FileMode.Create)) { await documentFile.CopyToAsync(stream); }
				}

				// determine custom document name to use
				string documentName = Path.GetFileName(documentFile.FileName);

				// The name is reduced with Path.GetFileName, so "dir/sub/a.zip" is passed on as
				// "a.zip".
				var tuple = AskManagerToImportDocument(loginToken, tempFilePath, documentName).Result;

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
			finally
			{
				if (!string.IsNullOrEmpty(tempFilePath))
				{
					System.IO.File.Delete(tempFilePath);
				}
			}

		}

        #region Private Methods

        /// <summary>
        /// Returns (false, 0, "", empty) when DoWork throws, so callers see code 0 rather than an
        /// exception.
        /// </summary>
        private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToExportData(Guid loginToken)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.ExportDocument,
					loginToken = loginToken
				};

				// Ask Manager to export data
				ManagerWorker manager = new ManagerWorker();
				var tuple = await manager.DoWork(requestWorkPackage);

				return (tuple.Code == 200, tuple.Code, tuple.Response, tuple.Values);

			}
			catch (Exception Ex)
			{
				// Manager had a failure -- Failed Request
			}

			// Fallback when the manager call throws; Values is an empty dictionary, never null.
			return (false, 0, string.Empty, new Dictionary<string, string>());

		}

		private async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToImportDocument(Guid loginToken, string destinationPath, string documentName)
		{
			try
			{
				// Package data for manager
				var requestWorkPackage = new
				{
					command = ManagerApi.ImportDocument,
					loginToken = loginToken,
					tempFilePath = destinationPath,
					documentName = documentName
				};

				// Ask Manager to import document
				ManagerWorker manager = new ManagerWorker();
				var tuple = await manager.DoWork(requestWorkPackage);

				return (tuple.Code == 200, tuple.Code, tuple.Response, tuple.Values);

			}
			catch (Exception Ex)
			{
				// Manager had a failure -- Failed Request
			}

			// Same fallback as export: failure with code 0 and empty response.
			return (false, 0, string.Empty, new Dictionary<string, string>());

		}

        #endregion Private Methods

    }
}
