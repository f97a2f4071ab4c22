/*
 * Serves the extended firmware endpoints: reading firmware information, submitting an update
 * model, importing an uploaded file and removing a firmware file. Get and PutFirmware check the
 * SessionId header and use helpers that return a (success, code, data, values) tuple. Import uses
 * a ManagerDoWorkResult like the other firmware controllers, and Remove hands everything to the
 * shared SendRequest helper. Each helper runs one ManagerApi operation on a new ManagerWorker, and
 * success means the manager answered exactly 200.
 */
namespace SolsticeRestApi.Controllers.Generic;

using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using global::Solstice.Common;
using global::Solstice.Common.Models;
using SolsticeRestApi.Models;
using System.Collections.Generic;

[Route("api/Firmware/Extended")]
public class FirmwareController : SolsticeController
{
    [HttpGet]
    public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
    {
        try
        {
            // Only hyphenated GUIDs parse, and Guid.Empty is refused the same as a bad value.
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            var managerResponse = AskManagerToGetFirmwareInformation(loginToken).Result;

            // Item1 is the success flag, Item2 the status code, Item3 the data and Item4 the
            // values dictionary.
            return managerResponse.Item1
                ? Ok(managerResponse.Item3)
                : ReportFailure(managerResponse.Item4, managerResponse.Item2, managerResponse.Item3);
        }
        catch (Exception)
        {
            return StatusCode(StatusCodes.Status500InternalServerError);
        }
    }

    async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToGetFirmwareInformation(Guid loginToken)
    {
        try
        {
            var manager = new ManagerWorker();

            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.GenericFirmwareUpdates, loginToken));

            return (code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        // Fallback when the manager call throws: the false flag sends the caller to ReportFailure
        // with code 0 and empty data.
        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    [HttpPut]
    public IActionResult PutFirmware([FromHeader(Name = "SessionId")] string sessionId, [FromBody] GenericPutFirmwareModel update)
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            // A missing body arrives as null and is answered with 400 before any manager call.
            if (update == null)
                return BadRequest("bad Upgrades information");

            var managerResponse = AskManagerToPutGenericFirmware(loginToken, update).Result;

            return managerResponse.Item1
                ? Ok(managerResponse.Item3)
                : ReportFailure(managerResponse.Item4, managerResponse.Item2, managerResponse.Item3);
        }
        catch (Exception)
        {
            return StatusCode(StatusCodes.Status500InternalServerError);
        }
    }

    async Task<(bool, int, string, Dictionary<string, string>)> AskManagerToPutGenericFirmware(Guid loginToken, GenericPutFirmwareModel Upgrades)
    {
        try
        {
            var manager = new ManagerWorker();

            // The whole update model travels to the manager as a Newtonsoft JSON string.
            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.GenericFirmwareUpdate, loginToken, JsonConvert.SerializeObject(Upgrades)));

            return (code == StatusCodes.Status200OK, code, data, values);
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }
    
    [HttpPost]
    public async Task<IActionResult> Import([FromHeader(Name = "SessionId")] string sessionId, IFormFile formFile)
    {
        // Stays empty unless a non-empty upload is written, so finally knows whether there is a
        // file to delete.
        var tempFilePath = string.Empty;

        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                return BadRequest("forgot session cookie");

            if (formFile == null)
                return BadRequest("forgot firmware file");

            // Zero-length uploads create no temporary file, and the manager receives an empty
            // path.
            if (formFile.Length > 0)
            {
                tempFilePath = Path.GetTempFileName();

                // Scoped to the if block, so the copy is flushed and the file closed before the
                // manager is asked to import it.
                using var stream = new FileStream(tempFilePath, FileMode.Create);
                await formFile.CopyToAsync(stream);
            }

            // Removes directory parts from the client-supplied name, e.g. "dir/fw.bin" becomes
            // "fw.bin".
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

    async Task<SolsticeRestApi.Models.ManagerDoWorkResult> AskManagerToImportFirmware(Guid loginToken, string filePath, string fileName)
    {
        try
        {
            var manager = new ManagerWorker();

            var (_, code, data, values) = await manager.DoWork(GetWorkModel(ManagerApi.GenericFirmwareImport, loginToken, filePath, fileName));

            // Success requires an exact 200; other codes, data and values are returned for
            // ReportFailure.
            return new SolsticeRestApi.Models.ManagerDoWorkResult() { Succeeded = (code == StatusCodes.Status200OK), Code = code, Data = data, Values = values };
        }
        catch
        {
            // send nothing - 500 will be obvious
        }

        return new SolsticeRestApi.Models.ManagerDoWorkResult();
    }

    [HttpDelete]
    public IActionResult Remove([FromHeader(Name = "SessionId")] string sessionId, [FromBody] FirmwareRemovePackage data)
    {
        // A missing body passes null on to SendRequest through the null-conditional access.
        return SendRequest(sessionId, ManagerApi.GenericFirmwareRemove, data?.FirmwareRemove);
    }
}
