using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers;

/// <summary>
/// <see cref="LayoutController"/> provides the core services of the SolsticeRestAPI that
/// are associated with mananging Tesira layout files.
/// </summary>
[Route("api/Devices/Tesira/[controller]")]
public class LayoutController : SolsticeController
{
    /// <summary>
    /// <see cref="GetLayoutsList(string)"/> provides the client with a list of layout descriptors
    /// currently available to the server.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned containing the query results in JSON format;
    /// otherwise one of the following is returned:
    /// StatusCodes.Status400BadRequest - if the session identifier is invalid.
    /// StatusCodes.Status500InternalServerError - any other failure.
    /// </returns>
    [HttpGet("List")]
    public IActionResult GetLayoutsList([FromHeader(Name = "SessionId")] string sessionId)
    {
        try
        {
            // The route is fixed under api/Devices/Tesira, so the controller name supplies only
            // the final Layout segment.
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("Could not process request: forgot session cookie");
            }

            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = AskManagerToDoWork
            (
                new
                {
                    Route = ManagerApi.GetTesiraLayoutsList,
                    Token = loginToken
                }
            ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500); // Internal server error.
        }
    }

    /// <summary>
    /// <see cref="GetLayoutInfo(string, string)"/> retrieves the layout information for the layout
    /// model identified by the given layout identifier.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the layout serial number key identifier.</param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned containing the query results in JSON format;
    /// otherwise one of the following is returned:
    /// StatusCodes.Status400BadRequest - if the session identifier is invalid.
    /// StatusCodes.Status500InternalServerError - any other failure.
    /// </returns>
    [HttpGet("Info/{id}")]
    public IActionResult GetLayoutInfo
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie"); // client programming error; exception.
            }

            // Although the message says "device id", this id names a layout and is forwarded to
            // the manager as LayoutSerialNumber.
            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id"); // client programming error; exception.
            }

            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = AskManagerToDoWork
            (
                new
                {
                    Route = ManagerApi.GetTesiraLayoutInfo, Token = loginToken,
                    LayoutSerialNumber = id
                }
            ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception) // protect against a mysterious crash.
        {
            return StatusCode(500); // Internal server error.
        }
    }

    /// <summary>
    /// <see cref="GetLayoutFile(string, string)"/> retrieves the layout file for the layout
    /// model identified by the given layout identifier.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the layout serial number key identifier.</param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned containing the query results in JSON format;
    /// otherwise one of the following is returned:
    /// StatusCodes.Status400BadRequest - if the session identifier is invalid.
    /// StatusCodes.Status500InternalServerError - any other failure.
    /// </returns>
    [HttpGet("File/{id}")]
    public IActionResult GetLayoutFile
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie"); // client programming error; exception.
            }

            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot device id"); // client programming error; exception.
            }

            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = AskManagerToDoWork
            (
                new
                {
                    Route = ManagerApi.GetTesiraLayoutFile, Token = loginToken,
                    LayoutSerialNumber = id
                }
            ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception) // protect against a mysterious crash.
        {
            return StatusCode(500); // Internal server error.
        }
    }

    /// <summary>
    /// <see cref="ImportLayoutToLibrary(string, string, IFormFile, IFormFile?)"/> imports the
    /// given layout file and cdi file into the server layout library.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="overwrite">
    /// contains a string value, passed on to the service manager, that indicates whether an
    /// existing item in the library may be overwritten if it collides with the imported layout.
    /// </param>
    /// <param name="layoutFile">the contents of the layout file.</param>
    /// <param name="cdiFile">the contents of the cdi file.</param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned containing the response from the server;
    /// otherwise one of the following is returned:
    /// StatusCodes.Status400BadRequest - if the session identifier is invalid.
    /// StatusCodes.Status500InternalServerError - any other failure.
    /// </returns>
    [HttpPost("Import")]
    public async Task<IActionResult> ImportLayoutToLibrary
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        [FromForm(Name = "Overwrite")] string overwrite,
        IFormFile layoutFile, IFormFile? cdiFile
    )
    {
        string tempLayoutFilePath = string.Empty;
        string tempCdiFilePath = string.Empty;
        // The extension and base-name checks ignore case in any culture, so "A.TMF" is accepted
        // as a ".tmf" file.
        StringComparison ignoreCase = StringComparison.OrdinalIgnoreCase;
        const string layoutFileExtension = ".tmf";
        const string cdiFileExtension = ".cdi";

        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie");
            }

            if (layoutFile == null)
            {
                return BadRequest("forgot layout file");
            }

            string layoutFilename = Path.GetFileName(layoutFile.FileName);
            // A name that is empty once the path is stripped is rejected before any file is
            // written.
            if (string.IsNullOrEmpty(layoutFilename))
            {
                return BadRequest("layout file name is missing");
            }

            string layoutFilenameExtension = Path.GetExtension(layoutFilename);
            string layoutFilenameBase = Path.GetFileNameWithoutExtension(layoutFilename);
            if (string.Equals(layoutFilenameExtension, layoutFileExtension, ignoreCase) == false)
            {
                return BadRequest("the layout is not a Tesira tmf file");
            }

            // An empty layout file writes no temp file, so the manager receives an empty Filepath
            // together with a file name.
            if (layoutFile.Length > 0)
            {
                tempLayoutFilePath = Path.GetTempFileName();

                // The using declaration closes the stream at the end of this block, before the
                // manager reads the file.
                using var stream = new FileStream(tempLayoutFilePath, FileMode.Create);
                await layoutFile.CopyToAsync(stream);
            }

            string cdiFilename = string.Empty;

            // A cdi file is optional, and a mismatched one is silently dropped rather than
            // rejected. It is kept only when it has a ".cdi" extension and the same base name as
            // the layout; for example, "Room1.tmf" pairs with "room1.CDI" but not with
            // "Room2.cdi".
            if ((cdiFile != null) && (cdiFile.Length > 0))
            {
                string givenCdiFilename = Path.GetFileName(cdiFile.FileName);
                string cdiFilenameExtension = Path.GetExtension(givenCdiFilename);
                string cdiFilenameBase = Path.GetFileNameWithoutExtension(givenCdiFilename);

                if (!string.IsNullOrEmpty(givenCdiFilename) &&
                    string.Equals(layoutFilenameBase, cdiFilenameBase, ignoreCase) &&
                    string.Equals(cdiFilenameExtension, cdiFileExtension, ignoreCase))
                {
                    cdiFilename = givenCdiFilename;
                    tempCdiFilePath = Path.GetTempFileName();

                    using (FileStream stream = new FileStream(tempCdiFilePath, FileMode.Create))
                    {
                        await cdiFile.CopyToAsync(stream);
                    }
                }

            }
            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = AskManagerToDoWork
            (
                new
                {
                    Route = ManagerApi.ImportTesiraLayoutFile,
                    Token = loginToken,
                    Filepath = tempLayoutFilePath,
                    Filename = layoutFilename,
                    CdiFilepath = tempCdiFilePath,
                    CdiFilename = cdiFilename,
                    Overwrite = overwrite
                }
            ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception)
        {
            return StatusCode(500); // Internal server error.
        }
        finally
        {
            // As with the firmware import, the temp files are deleted once the manager has
            // answered, on every path.
            foreach (string tempFilePath in new[] { tempLayoutFilePath, tempCdiFilePath })
            {
                if (!string.IsNullOrEmpty(tempFilePath))
                {
                    System.IO.File.Delete(tempFilePath);
                }
            }
        }
    }

    /// <summary>
    /// <see cref="RemoveLayout(string, string)"/> removes the layout item specified by
    /// the provided designator and removes it from the server layout library.
    /// </summary>
    /// <param name="sessionId">is the user or client session/login identifier.</param>
    /// <param name="id">is the layout identifier.</param>
    /// <returns>
    /// <see cref="OkObjectResult"/> is returned containing the response from the server;
    /// otherwise one of the following is returned:
    /// StatusCodes.Status400BadRequest - if the session identifier is invalid.
    /// StatusCodes.Status500InternalServerError - any other failure.
    /// </returns>
    [HttpDelete("File/{id}")]
    public IActionResult RemoveLayout
    (
        [FromHeader(Name = "SessionId")] string sessionId,
        string id
    )
    {
        try
        {
            if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) ||
                loginToken == Guid.Empty)
            {
                return BadRequest("forgot session cookie"); // client programming error; exception.
            }

            if (string.IsNullOrEmpty(id))
            {
                return BadRequest("forgot label id"); // client programming error; exception.
            }

            (bool success, int statusCode, string message,
                Dictionary<string, string> errorList) = AskManagerToDoWork
            (
                new
                {
                    Route = ManagerApi.RemoveTesiraLayoutFile, Token = loginToken,
                    LayoutSerialNumber = id
                }
            ).Result;

            if (success)
            {
                return Ok(message);
            }

            return ReportFailure(errorList, statusCode, message);
        }
        catch (Exception) // protect against a mysterious crash.
        {
            return StatusCode(500); // Internal server error.
        }
    }
}
