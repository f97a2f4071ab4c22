/*
 * Exposes firmware operations over HTTP: listing available updates, uploading a firmware file,
 * applying firmware to devices and deleting a stored file. Each public action validates the
 * SessionId header and its input, then calls a private helper. The helper hands an anonymous
 * request, carrying a ManagerApi route and the session token, to a new ManagerWorker and blocks on
 * the result. Only an HTTP 200 reply counts as success and becomes Ok with the manager's message;
 * anything else goes to ReportFailure. An uploaded file lives in a temporary file only until the
 * manager has answered.
 */
using MelnoNia.Framework.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers;

[Route("api/[controller]")]
public class FirmwareController : SolsticeController
{
    /// <summary>
    /// With no route template, this GET answers at api/Firmware itself and returns the manager's
    /// update list as its message.
    /// </summary>
    [HttpGet]
    public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
    {
        try
        {
            // The "D" format accepts only the hyphenated 36-character form, so a value in braces
            // or without hyphens fails. The all-zero Guid parses but is refused as well.
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToGetFirmwareUpdateList(loginToken).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
    }

    /// <summary>
    /// The upload is read from the request form rather than a bound parameter, and the action is
    /// async so it can copy that file to disk.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> Import([FromHeader(Name = "SessionId")] string sessionId)
    {
        // Declared outside the try so the finally block can see it. It stays empty when no file
        // was written, and the finally block relies on that to skip the delete.
        string tempFilePath = string.Empty;

        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            // HasFormContentType is tested first because reading Request.Form on a non-form body
            // throws.
            if (!Request.HasFormContentType || Request.Form.Files == null || 
                !Request.Form.Files.Any())
            {
                return BadRequest("forgot firmware file");
            }

            // Only the first uploaded file is used and any others are ignored; it is not null here
            // because the check above found at least one.
            IFormFile? file = Request.Form.Files.FirstOrDefault();
            // A zero-length upload writes no temp file, so the manager receives an empty Filepath
            // together with the file name.
            if (file.Length > 0)
            {
                // GetTempFileName creates an empty file and returns its path, and FileMode.Create
                // then overwrites that file.
                tempFilePath = Path.GetTempFileName();

                using (FileStream stream = new FileStream(tempFilePath, FileMode.Create))
                {
                    await file.CopyToAsync(stream);
                }
            }

            // GetFileName keeps only the last segment of the client-supplied name, so
            // "uploads/v2.bin" becomes "v2.bin".
            string fileName = Path.GetFileName(file.FileName);

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToImportFirmware(loginToken, tempFilePath, fileName).Result;

            // The blocking Result call has returned by now, so the manager has finished with the
            // temp file before the finally block deletes it.
            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
        finally
        {
            if (!string.IsNullOrEmpty(tempFilePath))
            {
                // Runs on success, on failure and on the 500 path alike, so no upload is left in
                // the temp folder.
                System.IO.File.Delete(tempFilePath);
            }
        }
    }

    /// <summary>
    /// The body wraps a legacy FirmwareUpdate model, which the helper converts before sending it.
    /// </summary>
    [HttpPut]
    public IActionResult Update
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        [FromBody] FirmwareUpdatePackage data
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            if (data == null)
            {
                return BadRequest("forgot firmware update data");
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToUpdateFirmware(loginToken, data.FirmwareUpdate).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
    }

    [HttpDelete]
    public IActionResult Remove
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        [FromBody] FirmwareRemovePackage data
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            if (data == null)
            {
                return BadRequest("forgot firmware remove data");
            }

            if (string.IsNullOrEmpty(data.FirmwareRemove.FileName))
            {
                return BadRequest("forgot firmware file name");
            }

            (bool success, int statusCode, string message, Dictionary<string, string> errorList) =
                AskManagerToRemoveFirmware(loginToken, data.FirmwareRemove.FileName).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500);
        }
    }

    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToGetFirmwareUpdateList(Guid loginToken)
    {
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.FirmwareUpdates,
                    Token = loginToken
                });

            // Only 200 counts as success; another 2xx code such as 204 yields false and is passed
            // to ReportFailure with that code.
            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        // Reached only when the worker call throws. It gives status 0, an empty message and an
        // empty error list, and the action passes these on to ReportFailure.
        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToImportFirmware(Guid loginToken, string filePath, string fileName)
    {
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.FirmwareImport,
                    Token = loginToken,
                    Filepath = filePath,
                    Filename = fileName
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    /// <summary>
    /// Rebuilds the legacy model as a FirmwareUpdateModel and sends it to the manager as a JSON
    /// string in the Software field.
    /// </summary>
    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToUpdateFirmware(Guid loginToken, FirmwareUpdateModelLegacy model)
    {
        try
        {
            // The legacy FirmwareVersion value is carried over as the new model's FirmwarePath.
            FirmwareUpdateModel modelFirmware = new() 
            { 
                FirmwarePath = model.FirmwareVersion 
            };

            // Each legacy device becomes one credential entry holding its serial number, user name
            // and password. An empty device list sends an update with no credentials.
            foreach (FirmwareUpdateDeviceInformationLegacy device in model.Devices)
            {
                modelFirmware.Credentials.Add(new DeviceCredentialModel()
                {
                    DeviceSerialNumber = device.DeviceSerialNumber,
                    UserName = device.UserName,
                    Password = device.Password
                });
            }

            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.FirmwareUpdate,
                    Token = loginToken,
                    Software = JsonConvert.SerializeObject(modelFirmware)
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }

    private async Task<(bool success, int statusCode, string message, Dictionary<string, string>
        errorList)>
        AskManagerToRemoveFirmware(Guid loginToken, string fileName)
    {
        try
        {
            // Give the work to the ManagerWorker, and wait for a reply.
            ManagerWorker worker = new();
            (bool success, int statusCode, string message, Dictionary<string, string> errorList)
                = await worker.DoWork(new
                {
                    Route = ManagerApi.FirmwareRemove,
                    Token = loginToken,
                    FirmwareFilename = fileName
                });

            return (statusCode == (int)System.Net.HttpStatusCode.OK, statusCode, message, errorList);
        }
        catch (Exception)
        {
        }

        return (false, 0, string.Empty, new Dictionary<string, string>());
    }
}
