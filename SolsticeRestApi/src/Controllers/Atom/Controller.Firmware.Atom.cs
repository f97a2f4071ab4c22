/*
 * Serves Atom firmware management over REST: listing available updates, applying an update,
 * removing a firmware file and importing an uploaded one. List, update and remove pass the
 * SessionId header and the request payload straight to the inherited SendRequest helper. Import
 * validates the session itself and writes the upload to a temporary file. It then hands the path
 * and client file name to a manager worker through AskManagerToImportFirmware, and deletes the
 * temporary file once it exists, whatever the outcome.
 */
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;
using SolsticeRestApi.Models;
using System;
using System.Threading.Tasks;

namespace SolsticeRestApi.Controllers.Atom
{
    [Route("api/Firmware/Atom")]
    public class FirmwareController : SolsticeController
    {
        [HttpGet]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            return SendRequest(sessionId, ManagerApi.AtomFirmwareUpdates, null, true);
        }

        [HttpPut]
        public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AtomFirmwareUpdatePackage data)
        {
            // A missing body passes null on to SendRequest through the null-conditional access.
            return SendRequest(sessionId, ManagerApi.AtomFirmwareUpdate, data?.FirmwareUpdate);
        }

        [HttpDelete]
        public IActionResult Remove([FromHeader(Name = "SessionId")] string sessionId, [FromBody] FirmwareRemovePackage data)
        {
            return SendRequest(sessionId, ManagerApi.AtomFirmwareRemove, data?.FirmwareRemove);
        }

        [HttpPost]
        public async Task<IActionResult> Import([FromHeader(Name = "SessionId")] string sessionId, IFormFile formFile)
        {
            string? tempFilePath = string.Empty;

            try
            {
                // Only the hyphenated 36-character GUID form parses, and Guid.Empty is refused
                // like an unparsable value.
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                    return BadRequest("forgot session cookie");

                if (formFile == null)
                    return BadRequest("forgot firmware file");

                // A zero-length upload creates no temporary file, so the manager is then given an
                // empty path.
                if (formFile.Length > 0)
                {
                    tempFilePath = Path.GetTempFileName();

                    // The stream is scoped to this if block, so it is flushed and closed before
                    // the manager is asked to read the file.
                    using var stream = new FileStream(tempFilePath, FileMode.Create);
                    await formFile.CopyToAsync(stream);
                }

                // Strips any directory part from the client-supplied name, e.g. "dir/fw.bin"
                // becomes "fw.bin".
                var fileName = Path.GetFileName(formFile.FileName);

                var managerResponse = AskManagerToImportFirmware(loginToken, tempFilePath, fileName).Result;

                return managerResponse.Succeeded
                    ? Ok(managerResponse.Data)
                    : ReportFailure(managerResponse.Values, managerResponse.Code, managerResponse.Data);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
            finally
            {
                // delete temp file
                if (!string.IsNullOrEmpty(tempFilePath))
                    System.IO.File.Delete(tempFilePath);
            }
        }

        /// <summary>
        /// Any exception from building the work model or from DoWork is swallowed, and a default
        /// result is returned instead.
        /// </summary>
        async Task<ManagerDoWorkResult> AskManagerToImportFirmware(Guid loginToken, string filePath, string fileName)
        {
            try
            {
                var manager = new ManagerWorker();

                var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.AtomFirmwareImport, loginToken, filePath, fileName));

                return new ManagerDoWorkResult() { Succeeded = (code == StatusCodes.Status200OK), Code = code, Data = data, Values = values };
            }
            catch
            {
                // send nothing - 500 will be obvious
            }

            return new ManagerDoWorkResult();
        }
    }
}
