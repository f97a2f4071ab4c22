/*
 * Serves GET and PUT endpoints under api/Settings that read or change groups of settings by
 * handing each request to a manager through AskManagerToDoWork. Every action takes the same path:
 * parse the SessionId header as a hyphenated Guid, reject a bad header or a null body with 400,
 * then build an anonymous request object. That object holds an operation code and the login token
 * and, for writes, the body's payload serialised to a JSON string. The action then blocks on the
 * returned task, answering 200 with the manager's result string when the success flag is set, or
 * whatever ReportFailure returns when it is not; anything thrown becomes a bare 500. The gateway
 * IIS write alone reads a form post instead, copying an optional certificate upload to a temporary
 * file and sending that file's path in place of its bytes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Token replacement makes the base path api/Settings, so together with an action's own Route
    /// the update settings read answers GET api/Settings/Updates. Most path segments here are
    /// shared by a GET and a PUT, and the HTTP verb alone picks which action runs.
    /// </summary>
    [Route("api/[controller]")]
    public class SettingsController : SolsticeController
    {
        private string GetSettingsResultString => "Result of get settings: ";
        private string SetSettingsResultString => "Result of set settings: ";

        /// <summary>
        /// Reads the update settings. With no body to bind, the session header is the only input
        /// checked before the manager is asked.
        /// </summary>
        [HttpGet]
        [Route("Updates")]
        public IActionResult Get([FromHeader(Name="SessionId")] string sessionId)
        {
            try
            {
                // Format "D" accepts only 32 hex digits grouped 8-4-4-4-12 with hyphens, so a
                // value wrapped in braces or written as 32 bare digits fails the same way a
                // missing header does. The empty Guid is refused too even though it parses. All of
                // these give the same 400 text.
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // The anonymous object is the whole request, and its member names are the only
                // labels its values carry. .Result blocks this thread until the task completes; if
                // the task faults, the exception arrives wrapped in an AggregateException and
                // lands in the catch below.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetUpdate, loginToken }).Result;
                // Only the success flag decides the outcome; resultCode and resultParams come into
                // play just on the failure branch, where ReportFailure builds the returned
                // IActionResult from them together with resultString.
                if (success)
                {
                    // Ok with a string gives a 200 whose body is that text; the manager's reply is
                    // passed through without being parsed or reshaped.
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                // Whatever was thrown above, whether a serialisation error, a faulted manager task
                // or anything else, the client sees only status 500 with an empty body.
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes the update settings. Only the Settings member of the bound package is sent, and
        /// it is serialised to JSON text, so the manager receives a string rather than the package
        /// object.
        /// </summary>
        [HttpPut]
        [Route("Updates")]
        public IActionResult Put([FromHeader(Name="SessionId")] string sessionId, [FromBody] UpdatesSettingsPackage settings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if(settings == null)
                {
                    return BadRequest("forgot settings");
                }

                // SerializeObject runs inside the try, so a failure while serialising also ends as
                // 500. A package whose Settings member is null is not rejected; it goes out as the
                // JSON text null.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutUpdates, loginToken, settings = JsonConvert.SerializeObject(settings.Settings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Reads the current time zone setting at GET api/Settings/TimeZone. The similar route
        /// TimeZones maps to a different action that sends the GetTimeZones operation instead.
        /// </summary>
        [HttpGet]
        [Route("TimeZone")]
        public IActionResult GetTimeZoneSettings([FromHeader(Name="SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetTimeZoneSettings, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }
        
        /// <summary>
        /// Differs from GetTimeZoneSettings only in its route, TimeZones, and its operation code;
        /// header check and reply handling are the same.
        /// </summary>
        [HttpGet]
        [Route("TimeZones")]
        public IActionResult GetTimeZones([FromHeader(Name="SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetTimeZones, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes time zone settings. The body's TimeZoneSettings member, not the whole package, is
        /// serialised under the settings name that most writes here use.
        /// </summary>
        [HttpPut]
        [Route("TimeZone")]
        public IActionResult UpdateTimeZoneSettings([FromHeader(Name="SessionId")] string sessionId, [FromBody] TimeZoneSettingsPackage timeZoneSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if(timeZoneSettings == null)
                {
                    // Same message as the other settings writes, so a client can't tell from the
                    // text which body was missing; only the route tells them apart.
                    return BadRequest("forgot settings");
                }
                
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.SetTimeZoneSettings, loginToken, settings = JsonConvert.SerializeObject(timeZoneSettings.TimeZoneSettings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Reads notification settings; like the other reads it forwards nothing but the operation
        /// code and the login token.
        /// </summary>
        [HttpGet]
        [Route("Notifications")]
        public IActionResult GetNotificationsSettings([FromHeader(Name="SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetNotificationsSettings, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes notification settings. The package exposes its payload as NotificationsSettings,
        /// and only that member is serialised and sent.
        /// </summary>
        [HttpPut]
        [Route("Notifications")]
        public IActionResult UpdateNotificationsSettings([FromHeader(Name="SessionId")] string sessionId, [FromBody] NotificationsSettingsPackage notificationSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if(notificationSettings == null)
                {
                    return BadRequest("forgot settings");
                }
                
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutNotificationsSettings, loginToken, settings = JsonConvert.SerializeObject(notificationSettings.NotificationsSettings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        private string GetNetworkOptionsResultString => "Result of get network options: ";
        private string SetNetworkOptionsResultString => "Result of set network options: ";

        /// <summary>
        /// Reads network options. Apart from the operation code it matches the other parameterless
        /// reads.
        /// </summary>
        [HttpGet]
        [Route("Network")]
        public IActionResult GetNetworkOptions([FromHeader(Name="SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetNetworkOptions, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes network options. The null body message names network options, which is the only
        /// validation difference from the settings writes.
        /// </summary>
        [HttpPut]
        [Route("Network")]
        public IActionResult SetNetworkOptions([FromHeader(Name="SessionId")] string sessionId, [FromBody] NetworkOptionsPackage networkOptions)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if(networkOptions == null)
                {
                    return BadRequest("forgot network options");
                }
                
                // The serialised payload travels as networkOptions here, not as settings; renaming
                // either member changes the shape of the request object handed to
                // AskManagerToDoWork.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.SetNetworkOptions, loginToken, networkOptions = JsonConvert.SerializeObject(networkOptions.NetworkOptions) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }


        private string GetGatewaySettingsResultString => "Result of get gateway settings: ";
        private string SetGatewaySettingsResultString => "Result of set gateway settings: ";

        /// <summary>
        /// Reads the gateway cloud settings. The route attributes here use spaces around = in
        /// FromHeader, which has no effect on binding.
        /// </summary>
        [HttpGet]
        [Route("GatewayCloud")]
        public IActionResult GetGatewayCloudSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetGatewayCloudSettings, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes gateway cloud settings from a JSON body, unlike the IIS variant below, which
        /// takes a form post.
        /// </summary>
        [HttpPut]
        [Route("GatewayCloud")]
        public IActionResult SetGatewayCloudSettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] GatewayCloudSettingsPackage gatewaySettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (gatewaySettings == null)
                {
                    return BadRequest("forgot gateway settings");
                }

                // The payload is sent as gatewaySettings, the same member name the IIS write uses,
                // with the package's Settings member as its JSON text.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.SetGatewayCloudSettings, loginToken, gatewaySettings = JsonConvert.SerializeObject(gatewaySettings.Settings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Reads the gateway IIS settings; the reply is whatever text the manager returns for
        /// GetGatewayIISSettings.
        /// </summary>
        [HttpGet]
        [Route("GatewayIIS")]
        public IActionResult GetGatewayIISSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetGatewayIISSettings, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Takes a form post instead of a JSON body so a certificate file can travel with the
        /// values. The method is async for the file copy, while the manager call at the end still
        /// waits through .Result like the others.
        /// </summary>
        [HttpPut]
        [Route("GatewayIIS")]
        public async Task<IActionResult> SetGatewayIISSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (!Request.HasFormContentType)
                {
                    return BadRequest("forgot data");
                }
                
                // Each field falls back to a default when absent: empty hostname, SSL off, empty
                // password. When a field is repeated, only its first value is used, so
                // Hostname=a&Hostname=b gives a.
                string hostname = String.Empty;
                if (Request.Form.TryGetValue("Hostname", out var hostnameString))
                {
                    hostname = hostnameString[0];
                }

                bool useSSL = false;
                if (Request.Form.TryGetValue("UseSSL", out var useSslString))
                {
                    // Convert.ToBoolean accepts True or False in any letter case and with
                    // surrounding spaces. A value such as 1, on or yes throws FormatException, and
                    // the request then ends as 500 rather than 400.
                    useSSL = Convert.ToBoolean(useSslString[0]);
                }

                string password = String.Empty;
                if (Request.Form.TryGetValue("Password", out var passwordString))
                {
                    password = passwordString[0];
                }

                // With SSL on, at least one file must be present. With SSL off the upload is
                // optional, and any file sent is still saved and passed on below.
                if (useSSL)
                {
                    if (Request.Form.Files == null || !Request.Form.Files.Any())
                    {
                        return BadRequest("forgot certificate file");
                    }
                }

                // Only the first uploaded file is used, whatever its form field name; any further
                // files are ignored.
                IFormFile? file = Request.Form.Files.FirstOrDefault();

                // Stays empty unless a non-empty file arrives. An empty upload therefore satisfies
                // the SSL check above yet still sends an empty TempCertificatePath.
                string tempFilePath = String.Empty;
                // If a file is uploaded, save it to a temp location
                if (file != null && file.Length > 0)
                {
                    // Create a unique file path
                    tempFilePath = Path.GetTempFileName();

                    // Copy the uploaded file to the temp location
                    await using (var stream = new FileStream(tempFilePath, FileMode.Create))
                    {
                        // GetTempFileName has already created a zero-byte file, and
                        // FileMode.Create overwrites it. The await using block disposes the
                        // stream, flushing and closing the file before its path is passed on, so
                        // the manager is not given a partly written or still open file.
                        await file.CopyToAsync(stream);
                    }
                }

                // The file's contents reach the manager only through TempCertificatePath; no
                // certificate bytes go into the serialised settings.
                var gatewaySettings = new PutGatewayIISSettingsPackage();
                gatewaySettings.Settings.Hostname = hostname;
                gatewaySettings.Settings.UseSSL = useSSL;
                gatewaySettings.Settings.Password = password;
                gatewaySettings.Settings.TempCertificatePath = tempFilePath;

                // Hostname, UseSSL, Password and the temp path are serialised together into the
                // gatewaySettings text, so the password travels inside that string.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.SetGatewayIISSettings, loginToken, gatewaySettings = JsonConvert.SerializeObject(gatewaySettings.Settings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// The SMTP write is declared before its read; both use route SMTP and only the verb
        /// separates them.
        /// </summary>
        [HttpPut]
        [Route("SMTP")]
        public IActionResult UpdateSMTPSettings([FromHeader(Name="SessionId")] string sessionId, [FromBody] SMTPSettingsPackage smtpSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if(smtpSettings == null)
                {
                    return BadRequest("forgot settings");
                }

                // Same pattern as the other settings writes: the Settings member alone is
                // serialised and sent under settings.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutSMTPSettings, loginToken, settings = JsonConvert.SerializeObject(smtpSettings.Settings) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {               
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Reads SMTP settings at GET api/Settings/SMTP with no body and no further parameters.
        /// </summary>
        [HttpGet]
        [Route("SMTP")]
        public IActionResult GetSMTPSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetSMTPSettings, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// PUT AlertEmail binds the older package type, while AlertEmailExtended binds the V2 type,
        /// yet both send PutAlertEmailSettings. The two methods share a name as overloads, but
        /// routing picks between them by route template, not by parameter type. The Obsolete
        /// attribute affects only C# callers, who get a warning; HTTP clients see no difference.
        /// </summary>
        [HttpPut]
        [Route("AlertEmail")]
        [Obsolete("This api is obsolete. Use AlertEmailExtended instead.")]
        public IActionResult UpdateAlertEmailSettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AlertEmailSettingsPackage emailSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (emailSettings == null)
                {
                    return BadRequest("forgot settings");
                }

                // ApiVersion rides beside the serialised Settings. The alert email and alert SMS
                // reads and writes are the only requests in this controller that include it.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutAlertEmailSettings, loginToken, settings = JsonConvert.SerializeObject(emailSettings.Settings), ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Sends the same operation as the obsolete route. What reaches the manager differs only in
        /// the serialised shape of the V2 Settings, plus ApiVersion.
        /// </summary>
        [HttpPut]
        [Route("AlertEmailExtended")]
        public IActionResult UpdateAlertEmailSettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AlertEmailSettingsPackageV2 emailSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (emailSettings == null)
                {
                    return BadRequest("forgot settings");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutAlertEmailSettings, loginToken, settings = JsonConvert.SerializeObject(emailSettings.Settings), ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// One read serves both write formats, since there is no extended GET route. ApiVersion is
        /// sent here as well as on the writes.
        /// </summary>
        [HttpGet]
        [Route("AlertEmail")]
        public IActionResult GetAlertEmailSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetAlertEmailSettings, loginToken, ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Obsolete SMS counterpart of the alert email write. It binds the older package type and
        /// sends PutAlertSMSSettings, the same operation the extended route uses.
        /// </summary>
        [HttpPut]
        [Route("AlertSMS")]
        [Obsolete("This api is obsolete. Use AlertSMSExtended instead.")]
        public IActionResult UpdateAlertSMSSettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AlertSMSSettingsPackage smsSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (smsSettings == null)
                {
                    return BadRequest("forgot settings");
                }

                // As with alert email, ApiVersion accompanies the serialised Settings, so it is
                // carried along with whichever package shape was bound.
                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutAlertSMSSettings, loginToken, settings = JsonConvert.SerializeObject(smsSettings.Settings), ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Overload of the method above. The route AlertSMSExtended, not the V2 parameter type, is
        /// what makes a request land here.
        /// </summary>
        [HttpPut]
        [Route("AlertSMSExtended")]
        public IActionResult UpdateAlertSMSSettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] AlertSMSSettingsPackageV2 smsSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (smsSettings == null)
                {
                    return BadRequest("forgot settings");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutAlertSMSSettings, loginToken, settings = JsonConvert.SerializeObject(smsSettings.Settings), ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Single SMS read for both write formats. It forwards ApiVersion together with the login
        /// token.
        /// </summary>
        [HttpGet]
        [Route("AlertSMS")]
        public IActionResult GetAlertSMSSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetAlertSMSSettings, loginToken, ApiVersion }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Writes the SMS gateway list. The payload is the package's Gateways member rather than a
        /// Settings member, yet it is still sent under the name settings.
        /// </summary>
        [HttpPut]
        [Route("SMSGateways")]
        public IActionResult UpdateSMSGatewaySettings([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SMSGatewaysPackage smsGatewaysSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                else if (smsGatewaysSettings == null)
                {
                    // A package whose Gateways member is null passes this check, because only the
                    // package itself is tested; it goes out as the JSON text null.
                    return BadRequest("forgot settings");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.PutSMSGateways, loginToken, settings = JsonConvert.SerializeObject(smsGatewaysSettings.Gateways) }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Reads the SMS gateways through the GetSMSGateways operation. As in every action here, a
        /// failure inside the try yields a bodiless 500.
        /// </summary>
        [HttpGet]
        [Route("SMSGateways")]
        public IActionResult GetSMSGatewaysSettings([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (success, resultCode, resultString, resultParams) = AskManagerToDoWork(new { operation = ManagerApi.GetSMSGateways, loginToken }).Result;
                if (success)
                {
                    return Ok(resultString);
                }
                else
                {
                    return ReportFailure(resultParams, resultCode, resultString);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }
    }
}
