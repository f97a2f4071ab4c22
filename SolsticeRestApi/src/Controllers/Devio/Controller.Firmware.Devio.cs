/*
 * Serves Devio firmware management: listing updates, applying an update, removing a firmware file
 * and importing an uploaded one. Every action validates the SessionId header itself. It then
 * delegates to a private helper that builds a work model for one ManagerApi operation and awaits a
 * fresh ManagerWorker. The action turns the resulting ManagerDoWorkResult into a 200 with the data
 * or a ReportFailure call. Exceptions inside the helpers are swallowed, while exceptions in the
 * actions themselves become a bare 500.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers.Devio;

[Route("api/Firmware/Devio")]
public class FirmwareController : SolsticeController
{
    [HttpGet]
    public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
    {
        try
        {
            // Requires the hyphenated GUID form; Guid.Empty is refused as well.
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            var managerResponse = AskManagerToGetFirmwareUpdateList(loginToken).Result;

            return managerResponse.Succeeded
                ? Ok(managerResponse.Data)
                : ReportFailure(managerResponse.Values, managerResponse.Code, managerResponse.Data);
        }
        catch (Exception)
        {
            return StatusCode(StatusCodes.Status500InternalServerError);
        }
    }

    [HttpPut]
    public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] DevioFirmwareUpdatePackage data)
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            // Checked here because the body is dereferenced below; without it a missing body would
            // throw into the 500 path.
            if (data == null)
                return BadRequest("forgot firmware update data");

            var managerResponse = AskManagerToUpdateFirmware(loginToken, data.FirmwareUpdate).Result;

            return managerResponse.Succeeded
                ? Ok(managerResponse.Data)
                : ReportFailure(managerResponse.Values, managerResponse.Code, managerResponse.Data);
        }
        catch (Exception)
        {
            return StatusCode(StatusCodes.Status500InternalServerError);
        }
    }

    [HttpDelete]
    public IActionResult Remove([FromHeader(Name = "SessionId")] string sessionId, [FromBody] FirmwareRemovePackage data)
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            if (data == null)
                return BadRequest("forgot firmware remove data");

            // Covers both a null FirmwareRemove and a null or empty file name, so the dereference
            // on the next line is only reached with a non-empty name.
            if (string.IsNullOrEmpty(data.FirmwareRemove?.FileName))
                return BadRequest("forgot firmware file name");

            var managerResponse = AskManagerToRemoveFirmware(loginToken, data.FirmwareRemove.FileName).Result;

            return managerResponse.Succeeded
                ? Ok(managerResponse.Data)
                : ReportFailure(managerResponse.Values, managerResponse.Code, managerResponse.Data);
        }
        catch (Exception)
        {
            return StatusCode(StatusCodes.Status500InternalServerError);
        }
    }

    [HttpPost]
    public async Task<IActionResult> Import([FromHeader(Name = "SessionId")] string sessionId, IFormFile formFile)
    {
        string? tempFilePath = string.Empty;

        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            if (formFile == null)
                return BadRequest("forgot firmware file");

            // An empty upload skips the temporary file, leaving the path empty when it is passed
            // to the manager.
            if (formFile.Length > 0)
            {
                tempFilePath = Path.GetTempFileName();

                // Disposed at the end of the if block, so the file is complete on disk before the
                // manager reads it.
                using var stream = new FileStream(tempFilePath, FileMode.Create);
                await formFile.CopyToAsync(stream);
            }

            // Drops any directory part of the client's name, e.g. "dir/fw.bin" gives "fw.bin".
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
            // Runs on every exit, including early BadRequest returns and the 500 path, but deletes
            // only when a temporary file was created.
            if (!string.IsNullOrEmpty(tempFilePath))
                System.IO.File.Delete(tempFilePath);
        }
    }

    async Task<ManagerDoWorkResult> AskManagerToGetFirmwareUpdateList(Guid loginToken)
    {
        try
        {
            var manager = new ManagerWorker();

            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.DevioFirmwareUpdates, loginToken));

            // Success is an exact 200 from the manager; any other code is carried along for
            // ReportFailure together with the data and values.
            return new ManagerDoWorkResult(code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        // Reached only when building the work model or DoWork throws; the default result goes back
        // to the action.
        return new ManagerDoWorkResult();
    }

    async Task<ManagerDoWorkResult> AskManagerToUpdateFirmware(Guid loginToken, DevioFirmwareUpdateModel model)
    {
        try
        {
            var manager = new ManagerWorker();

            // The update model is sent to the manager as a JSON string produced by Newtonsoft.
            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.DevioFirmwareUpdate, loginToken, JsonConvert.SerializeObject(model)));

            return new ManagerDoWorkResult(code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        return new ManagerDoWorkResult();
    }

    async Task<ManagerDoWorkResult> AskManagerToImportFirmware(Guid loginToken, string filePath, string fileName)
    {
        try
        {
            var manager = new ManagerWorker();

            // Passes both the temporary file path and the stripped client file name into the work
            // model.
            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.DevioFirmwareImport, loginToken, filePath, fileName));

            return new ManagerDoWorkResult(code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        return new ManagerDoWorkResult();
    }

    async Task<ManagerDoWorkResult> AskManagerToRemoveFirmware(Guid loginToken, string fileName)
    {
        try
        {
            var manager = new ManagerWorker();

            // Only the file name is sent, not the rest of the remove payload.
            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.DevioFirmwareRemove, loginToken, fileName));

            return new ManagerDoWorkResult(code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        return new ManagerDoWorkResult();
    }
}
