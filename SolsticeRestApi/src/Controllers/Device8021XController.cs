/*
 * Exposes REST endpoints that read a device's 802.1X capability and configuration, inspect an
 * uploaded certificate, and write a new configuration. Every action first checks that the
 * SessionId header is a non-empty hyphenated GUID. It then packs its inputs into a RestApiCommands
 * object and passes it to AskManagerToDoWork, blocking on the task's Result. A successful tuple
 * becomes Ok with the message; otherwise the errors, status code and message go to ReportFailure,
 * and any exception becomes a bare 500. SetData builds a Device8021XUpdateModel from multipart
 * form fields and files, calling GetInterface once per interface field to turn its JSON and
 * matching certificate files into an interface entry.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Provide the 802.1X information and configuration for a specific device.
    /// </summary>
    [Route("api/[controller]")]
    public class Device8021XController : SolsticeController
    {
        #region Supported results messages

        /// <summary>
        /// Data to accompany the result of a 802.1X capable command.
        /// </summary>
        private string CapableResultString
        {
            get
            {
                return "Result of get device 8021X capability: ";
            }
        }

        /// <summary>
        /// Data to accompany the result of a 802.1X information command.
        /// </summary>
        private string GetDataResultString
        {
            get
            {
                return "Result of get device 8021X data: ";
            }
        }

        /// <summary>
        /// Data to accompany the result of a 802.1X certificate information command.
        /// </summary>
        private string CertificateResultString
        {
            get
            {
                return "Result of get 8021X certificate information: ";
            }
        }

        /// <summary>
        /// Data to accompany the result of a 802.1X configuration command.
        /// </summary>
        private string SetDataResultString
        {
            get
            {
                return "Result of set device 8021X data: ";
            }
        }

        #endregion

        /// <summary>
        /// Get the 802.1X configuration capability for the specified device.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <param name="id">A <see cref="string"/> that is the device's unique identifier.</param>
        /// <param name="credentials">A <see cref="CredentialsPackage"/> that has the device's login credentials.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPost("Capability/{id}")]
        public IActionResult IsCapable([FromHeader(Name = "SessionId")]string sessionId, string id, [FromBody]CredentialsPackage credentials)
        {
            try
            {
                Guid loginToken;
                // The "D" format demands 32 hex digits in hyphenated 8-4-4-4-12 groups, so braced
                // or unhyphenated forms are rejected, and Guid.Empty is refused as well.
                if (!(Guid.TryParseExact(sessionId, "D", out loginToken) && (loginToken != Guid.Empty)))
                {
                    return BadRequest("forgot session cookie");
                }
                if (String.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                // The null-conditional check covers both a missing body and a body whose
                // Credentials member is null; UserName and Password are then passed on as they
                // are, without further checks.
                if (credentials?.Credentials == null)
                {
                    return BadRequest("No credentials provided.");
                }

                // Reading Result blocks the request thread until the manager finishes; the
                // deconstructed Success flag alone decides between Ok and ReportFailure.
                var (Success, StatusCode, Message, Errors) = AskManagerToDoWork(new RestApiCommands.Get8021XCapability(ManagerApi.GetDevice8021XCapability, loginToken, id, credentials.Credentials.UserName, credentials.Credentials.Password)).Result;
                if (Success)
                {
                    return Ok(Message);
                }

                return ReportFailure(Errors, StatusCode, Message);
            }
            catch (Exception)
            {
            }

            // Reached only when an exception was caught above, including one from the manager call
            // or from ReportFailure; the exception detail is not returned to the client.
            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Get the 802.1X configuration for the specified device.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <param name="id">A <see cref="string"/> that is the device's unique identifier.</param>
        /// <param name="credentials">A <see cref="CredentialsPackage"/> that has the device's login credentials.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPost("Configuration/{id}")]
        public IActionResult GetData([FromHeader(Name = "SessionId")]string sessionId, string id, [FromBody]CredentialsPackage credentials)
        {
            try
            {
                Guid loginToken;
                // Same validation order as IsCapable: session header, then device id, then
                // credentials, so a request missing several of them reports only the first.
                if (!(Guid.TryParseExact(sessionId, "D", out loginToken) && (loginToken != Guid.Empty)))
                {
                    return BadRequest("forgot session cookie");
                }
                if (String.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }
                if (credentials?.Credentials == null)
                {
                    return BadRequest("No credentials provided.");
                }

                // Differs from IsCapable only in the command type and the manager operation it
                // names.
                var (Success, StatusCode, Message, Errors) = AskManagerToDoWork(new RestApiCommands.Get8021XConfiguration(ManagerApi.GetDevice8021XConfiguration, loginToken, id, credentials.Credentials.UserName, credentials.Credentials.Password)).Result;
                if (Success)
                {
                    return Ok(Message);
                }

                return ReportFailure(Errors, StatusCode, Message);
            }
            catch (Exception)
            {
            }

            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Get the 802.1X certificate information.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPost("CertificateInformation")]
        public async Task<IActionResult> GetCertificateInformation([FromHeader(Name = "SessionId")]string sessionId)
        {
            // Stays empty when no non-empty file is uploaded, and that empty path is still sent to
            // the manager.
            string tempFilePath = String.Empty;

            try
            {
                Guid loginToken;
                if (!(Guid.TryParseExact(sessionId, "D", out loginToken) && (loginToken != Guid.Empty)))
                {
                    return BadRequest("forgot session cookie");
                }

                // HasFormContentType is tested first because reading Request.Form on a non-form
                // request throws; the short-circuiting OR stops before Form is touched.
                if ((Request.HasFormContentType.Equals(false)) || (Request.Form.Files == null) || (Request.Form.Files.Any().Equals(false)))
                {
                    return BadRequest("forgot certificate file");
                }

                // Only the first uploaded file is used; any others are ignored.
                var file = Request.Form.Files.FirstOrDefault();
                if ((file != null) && (file.Length > 0))
                {
                    // GetTempFileName creates a zero-byte file with a unique name, and
                    // FileMode.Create then truncates and reuses it for the upload.
                    tempFilePath = Path.GetTempFileName();
                    using (var stream = new FileStream(tempFilePath, FileMode.Create))
                    {
                        await file.CopyToAsync(stream);
                    }
                }
                bool isRootCertificate = false;
                // An absent field leaves false; Convert.ToBoolean accepts "true" or "false" in any
                // case, and any other text throws FormatException, which ends in the 500 below.
                if (Request.Form.TryGetValue("IsRootCertificate", out var isRootCertificateValue))
                {
                    isRootCertificate = Convert.ToBoolean(isRootCertificateValue[0]);
                }

                // The certificate travels to the manager as a path on this machine, with the root
                // flag alongside.
                var (Success, StatusCode, Message, Errors) = AskManagerToDoWork(new RestApiCommands.Get8021XInformation(ManagerApi.Get8021XCertificateInformation, loginToken, tempFilePath, isRootCertificate)).Result;
                if (Success)
                {
                    return Ok(Message);
                }

                return ReportFailure(Errors, StatusCode, Message);
            }
            catch (Exception)
            {
            }

            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Updates the 802.1X configuration applied to a device.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that is the user's session identifier.</param>
        /// <param name="id">A <see cref="string"/> that is the device's unique identifier.</param>
        /// <returns>Returns an <see cref="IActionResult"/> is the outcome of the action.</returns>
        [HttpPut("Configuration/{id}")]
        public IActionResult SetData([FromHeader(Name = "SessionId")]string sessionId, string id)
        {
            try
            {
                Guid loginToken;
                if (!(Guid.TryParseExact(sessionId, "D", out loginToken) && (loginToken != Guid.Empty)))
                {
                    return BadRequest("forgot session cookie");
                }
                if (String.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var deviceId = id;
                // Checked before any Request.Form access below, which would otherwise throw for a
                // non-form body.
                if (Request.HasFormContentType.Equals(false))
                {
                    return BadRequest("forgot data");
                }

                // Supported is always true here. The string casts give null when a field is
                // absent, so missing credentials reach the manager as null rather than causing a
                // bad request.
                var data = new Device8021XUpdateModel()
                {
                    Device = deviceId,
                    Supported = true,
                    Username = (string)Request.Form["UserName"],
                    Password = (string)Request.Form["Password"]
                };
                // Any key beginning with the case-sensitive prefix "Interface", such as
                // "Interface0" or "Interface1", is treated as one interface whose value is a JSON
                // object; entries are added in the order the form keys are enumerated.
                var interfacesKeys = Request.Form.Keys.Where(anInterface => anInterface.StartsWith("Interface")).ToList();
                foreach (var anInterfaceKey in interfacesKeys)
                {
                    if (Request.Form.TryGetValue(anInterfaceKey, out var readData))
                    {
                        // Malformed JSON throws and the whole request ends in a 500; a literal
                        // null value yields a null dictionary, which makes GetInterface throw with
                        // the same outcome.
                        var values = JsonConvert.DeserializeObject<Dictionary<string, object>>(readData);
                        var item = GetInterface(values, Request.Form.Files);
                        // Entries that GetInterface rejects are dropped silently rather than
                        // failing the request.
                        if (item != null)
                        {
                            data.Interfaces.Add(item);
                        }
                    }
                }

                // The whole model is sent as one JSON string produced with Newtonsoft's default
                // settings.
                var (Success, StatusCode, Message, Errors) = AskManagerToDoWork(new RestApiCommands.Set8021XConfiguration(ManagerApi.SetDevice8021XConfiguration, loginToken, JsonConvert.SerializeObject(data))).Result;
                if (Success)
                {
                    return Ok(Message);
                }

                return ReportFailure(Errors, StatusCode, Message);
            }
            catch (Exception)
            {
            }

            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        /// <summary>
        /// Create an 802.1X interface.
        /// </summary>
        /// <param name="values">A <see cref="Dictionary{String, Object}"/> that has values to create the interface.</param>
        /// <param name="files">A <see cref="IFormFileCollection"/> that has the files to add to the interface.</param>
        /// <returns>Returns a <see cref="Device8021XUpdateInterfaceModel"/> to by applied to the device.</returns>
        private Device8021XUpdateInterfaceModel GetInterface(Dictionary<string, object> values, IFormFileCollection files)
        {
            // Both the Interface and Method keys must be present, though Method may hold null;
            // without either key the entry is rejected with null.
            if (values.TryGetValue("Interface", out var iface) && values.TryGetValue("Method", out var method))
            {
                // Only the Control and VoIP enum names are accepted, ignoring case, so "voip"
                // passes; any other interface yields null.
                if (iface.ToString().Equals(DeviceInterface.Control.ToString(), StringComparison.OrdinalIgnoreCase) || iface.ToString().Equals(DeviceInterface.VoIP.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    var item = new Device8021XUpdateInterfaceModel
                    {
                        Interface = iface.ToString()
                    };

                    var slot = String.Empty;
                    // Matched ignoring case, as in the check above.
                    if (iface.ToString().Equals(DeviceInterface.VoIP.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // VoIP entries need a Slot; without one the whole entry is rejected, even
                        // if its other values are valid.
                        if (values.TryGetValue("Slot", out var slotValue) is false)
                        {
                            return null;
                        }
                        // Newtonsoft reads a JSON number as a long, so a slot sent as 2 or as "2"
                        // becomes the text "2" either way.
                        slot = slotValue.ToString();

                        foreach (var file in files)
                        {
                            // With slot "2" the prefix is "VoIPSlot2_"; the trailing underscore
                            // keeps slot 1 from also matching "VoIPSlot10_" files. This match is
                            // case-sensitive, unlike the interface check, and empty uploads are
                            // skipped.
                            if (file.Name.StartsWith(DeviceInterface.VoIP.ToString() + "Slot" + slot + "_") && file.Length > 0)
                            {
                                using (var stream = new MemoryStream())
                                {
                                    file.CopyTo(stream);

                                    // A name such as "VoIPSlot2_RootCertificate" fills
                                    // RootCertificate; a file with neither suffix is read but
                                    // discarded, and when two files share a suffix the later one
                                    // wins.
                                    if (file.Name.EndsWith("RootCertificate"))
                                    {
                                        item.RootCertificate = stream.ToArray();
                                    }
                                    else if (file.Name.EndsWith("ClientCertificate"))
                                    {
                                        item.ClientCertificate = stream.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var file in files)
                        {
                            if (file.Length > 0)
                            {
                                // Control file names are fixed and matched exactly, so Control has
                                // a single certificate pair and its slot stays empty.
                                if (file.Name == "Control_RootCertificate")
                                {
                                    using (var stream = new MemoryStream())
                                    {
                                        file.CopyTo(stream);
                                        item.RootCertificate = stream.ToArray();
                                    }
                                }
                                else if (file.Name == "Control_ClientCertificate")
                                {
                                    using (var stream = new MemoryStream())
                                    {
                                        file.CopyTo(stream);
                                        item.ClientCertificate = stream.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    // Empty for Control, the parsed slot text for VoIP.
                    item.Slot = slot;

                    // A JSON null Method leaves the model's Method unset rather than failing.
                    if (method != null)
                    {
                        item.Method = method.ToString();
                    }
                    if ((values.TryGetValue("AnonymousIdentity", out var value) is true) && (value != null))
                    {
                        item.AnonymousIdentity = value.ToString();
                    }
                    // The entry's UserName value is stored as the interface Identity.
                    if ((values.TryGetValue("UserName", out value) is true) && (value != null))
                    {
                        item.Identity = value.ToString();
                    }
                    if ((values.TryGetValue("Password", out value) is true) && (value != null))
                    {
                        item.Password = value.ToString();
                    }
                    // There is no null check here because Convert.ToBoolean turns null into false;
                    // it accepts a JSON boolean or the text "true"/"false" and throws on other
                    // text, which ends SetData in a 500.
                    if (values.TryGetValue("IsFastMethodProvisioningEnabled", out var propertyValue))
                    {
                        item.IsFastMethodProvisioningEnabled = Convert.ToBoolean(propertyValue);
                    }
                    // Rewrites Interface with the same client value read above, so the stored name
                    // keeps the client's casing, such as "voip".
                    if ((values.TryGetValue("Interface", out value) is true) && (value != null))
                    {
                        item.Interface = value.ToString();
                    }
                    if ((values.TryGetValue("AuthenticationStatus", out value) is true) && (value != null))
                    {
                        item.AuthenticationStatus = value.ToString();
                    }

                    return item;
                }
            }

            // Reached when Interface or Method is missing or the interface is neither Control nor
            // VoIP.
            return null;
        }
    }
}
