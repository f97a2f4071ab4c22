/*
 * Accepts a multipart upload of a CSV file and reads it into a list of lines. It forwards those
 * lines, together with the deviceType query value, to the manager through SendRequest. The file
 * name must end in .csv in any letter case. The content itself is not parsed here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class IPHostUploadController : SolsticeController
    {
        // POST api/iphostupload/ValidateCSV
        [HttpPost("ValidateCSV")]
        public IActionResult ImportIPHost([FromHeader(Name = "SessionId")] string sessionId, IFormFile uploadFile, string deviceType)
        {
            var csvFileExtension = ".csv";
            // CurrentCultureIgnoreCase lets names such as LIST.CSV pass.
            var extensionCompareType = StringComparison.CurrentCultureIgnoreCase;
            
            var fileExtension = string.Empty;
            var modelCSV = new List<string>();

            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (uploadFile == null)
                {
                    return BadRequest("forgot .csv file");
                }

                // GetFileName keeps only the last path segment of the name the client supplied.
                var fileName = Path.GetFileName(uploadFile.FileName);

                if (string.IsNullOrEmpty(fileName))
                {
                    return BadRequest(".csv file name is missing");
                }

                fileExtension = Path.GetExtension(fileName);

                if (!string.Equals(fileExtension, csvFileExtension, extensionCompareType))
                {
                    return BadRequest("the file is not a .csv file");
                }

                // A zero-length file skips reading and sends an empty list.
                if (uploadFile.Length > 0)
                {
                    using StreamReader reader = new StreamReader(uploadFile.OpenReadStream());

                    while (!reader.EndOfStream)
                    {
                        // ReadLine strips the line terminators, so each entry is one row without
                        // its CR or LF.
                        modelCSV.Add(reader.ReadLine());
                    }
                    reader.Close();
                }

                // The value tuple is never null, so SendRequest always sends its three-item form;
                // Newtonsoft writes the tuple as an object with Item1 and Item2.
                return SendRequest(sessionId, ManagerApi.IPHostUpload,(deviceType, modelCSV));
            }

            catch (Exception e)
            {
                // Unlike the other controllers, this one returns the exception message as the
                // body.
                return StatusCode(500, e.Message);
            }
        }
    }
}
