namespace SolsticeRestApi.Controllers
{
    using MelnoNia.DataModels;
    using MelnoNia.Framework;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;
    using global::Solstice.Common;
    using System;
    using SolsticeRestApi.Models;

    /// <seealso cref="SolsticeRestApi.Controllers.SolsticeController" />
    public class DevicesLegacyController : SolsticeController
    {
        private static string GetDevicesResultString { get { return "Result of get devices: "; } }
        private static string GetDeviceInformationResultString { get { return "Result of get device information: "; } }
        private static string RebootDeviceResultString { get { return "Result of reboot device: "; } }
        private static string GetDeviceLogResultString { get { return "Result of get device log: "; } }
        private static string GetDeviceUserLogResultString { get { return "Result of get device user log: "; } }
        private static string SetForgetDeviceResultsString { get { return "Result of set forget Tesira device: "; } }
        private static string SetForgetAllKnownDevicesString { get { return "Result of set forget known Tesira devices: "; } }

        /// <summary>
        /// Gets all devices.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        [HttpGet("~/api/Devices")]
        public IActionResult GetDevices([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.GetDevices, LoginToken = loginToken }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(GetDevices) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Gets device information for the device with the specified ID.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <returns>The device's information.</returns>
        [HttpGet("~/api/Devices/{id}")]
        public IActionResult GetDeviceInformation([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.GetDeviceInformation, LoginToken = loginToken, SerialNumber = id }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(GetDeviceInformation) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Asks the Device manager to protect the Device.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <param name="password">The new password package containing the new admin password.</param>
        /// <returns>The result.</returns>
        [HttpPut("~/api/Devices/{id}/protect")]
        public IActionResult Protect(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            [FromBody] NewPasswordPackage password)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("Could not process Protect Device request: no session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Could not process Protect Device request: no device id");
                }

                if (password?.Password == null)
                {
                    return BadRequest("Could not process Protect Device request: no admin password provided.");
                }

                var result = AskManagerToDoWork(
                    new
                    {
                        Endpoint = ManagerApi.ProtectDevice,
                        LoginToken = loginToken,
                        SerialNumber = id,
                        AdminPassword = password.Password.NewAdminPassword,
                    }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(Protect) + ": " + e.Message);
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Asks the Device manager to unprotect the Device.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <param name="password">The existing password package containing the existing admin password.</param>
        /// <returns>The result.</returns>
        [HttpPut("~/api/Devices/{id}/unprotect")]
        public IActionResult Unprotect(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            [FromBody] ExistingPasswordPackage password)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("Could not process Unprotect Device request: no session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Could not process Unprotect Device request: no device id");
                }

                if (password?.Password == null)
                {
                    return BadRequest("Could not process Unprotect Device request: no admin password provided.");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.UnprotectDevice, LoginToken = loginToken, SerialNumber = id, AdminPassword = password.Password.ExistingAdminPassword }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(Unprotect) + ": " + e.Message);
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Gets the Tesira device's cfg log.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <param name="credentials">Credentials to use.</param>
        /// <returns>The device log.</returns>
        [HttpPost("~/api/Devices/{id}/Log")]
        public IActionResult GetDeviceLog([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage credentials)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                if (credentials?.Credentials == null)
                {
                    return BadRequest("No credentials provided.");
                }

                var result = AskManagerToDoWork(
                    new
                    {
                        Endpoint = ManagerApi.GetDeviceLog,
                        LoginToken = loginToken,
                        SerialNumber = id,
                        UserName = credentials.Credentials.UserName,
                        Password = credentials.Credentials.Password,
                    }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(GetDeviceLog) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Gets the Tesira user log.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <param name="credentials">Credentials to use.</param>
        /// <returns>The user log.</returns>
        [HttpPost("~/api/Devices/{id}/UserLog")]
        public IActionResult GetDeviceUserLog([FromHeader(Name = "SessionId")] string sessionId, string id, [FromBody] CredentialsPackage credentials)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                if (credentials?.Credentials == null)
                {
                    return BadRequest("No credentials provided.");
                }

                var result = AskManagerToDoWork(
                    new
                    {
                        Endpoint = ManagerApi.GetDeviceUserLog,
                        LoginToken = loginToken,
                        SerialNumber = id,
                        UserName = credentials.Credentials.UserName,
                        Password = credentials.Credentials.Password,
                    }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(GetDeviceUserLog) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Handles the forget Device from the list request.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The serial number.</param>
        /// <returns>The result.</returns>
        [HttpPut("~/api/Devices/{id}/Forget")]
        public IActionResult ForgetDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var serialNumber = id;

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.ForgetDevice, LoginToken = loginToken, SerialNumber = serialNumber }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(ForgetDevice) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Forgets all known devices.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The result string.</returns>
        [HttpPut("~/api/Devices/ForgetKnownDevices")]
        public IActionResult ForgetKnownDevices([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.ForgetKnownDevices, LoginToken = loginToken }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception ex)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(ForgetKnownDevices) + ": " + ex.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500, ex.Message);
            }
        }

        /// <summary>
        /// Locates the specified device.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device identifier.</param>
        /// <param name="locate">if set to <c>true</c> locate.</param>
        /// <param name="credentials">Credentials to use.</param>
        [HttpPost("~/api/Devices/{id}/Locate")]
        public IActionResult Locate(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            bool locate,
            [FromBody] CredentialsPackage credentials)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }

                if (credentials?.Credentials == null)
                {
                    return BadRequest("No Tesira credentials provided");
                }

                var result = AskManagerToDoWork(
                    new
                    {
                        Endpoint = ManagerApi.LocateDevice,
                        LoginToken = loginToken,
                        SerialNumber = id,
                        Locate = locate,
                        UserName = credentials.Credentials.UserName,
                        Password = credentials.Credentials.Password,
                    }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(Locate) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Sets Tesira Locate Level value
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device identifier.</param>
        /// <param name="locateLevel">The locate level.</param>
        /// <param name="credentials">The credentials.</param>
        [HttpPost("~/api/Devices/{id}/LocateLevel")]
        public IActionResult LocateLevel(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            float locateLevel,
            [FromBody] CredentialsPackage credentials)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("Forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("Forgot device id");
                }

                if (credentials?.Credentials == null)
                {
                    return BadRequest("No Tesira credentials provided");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.SetLocateLevel, LoginToken = loginToken, SerialNumber = id, LocateLevel = locateLevel, UserName = credentials.Credentials.UserName, Password = credentials.Credentials.Password }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(LocateLevel) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Gets the device devio device information.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The serial number.</param>
        /// <returns>The devio device info.</returns>
        [HttpGet("~/api/Devices/Devio/{id}")]
        public IActionResult GetDevioDeviceInformation(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.DevioGetDeviceInformation, LoginToken = loginToken, SerialNumber = id }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(GetDevioDeviceInformation) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }
        /// <summary>
        /// Reboots the devio device.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <returns>Device information.</returns>
        [HttpPut("~/api/Devices/Devio/{id}/Reboot")]
        public IActionResult RebootDevioDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.DevioReboot, LoginToken = loginToken, SerialNumber = id }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(RebootDevioDevice) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Automatics the setup devio device.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The device serial number.</param>
        /// <returns>Device information.</returns>
        [HttpPut("~/api/Devices/Devio/{id}/AutoSetup")]
        public IActionResult AutoSetupDevioDevice([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.DevioAutoSetup, LoginToken = loginToken, SerialNumber = id }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(AutoSetupDevioDevice) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }


        /// <summary>
        /// Sets the Devio device settings.
        /// </summary>
        [HttpPut("~/api/Devices/Devio/{id}/Settings")]
        public IActionResult SetDevioSettings(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            [FromBody] DevioDeviceSettingsPackage deviceSettings)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var loginToken) || loginToken == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                var result = AskManagerToDoWork(new { Endpoint = ManagerApi.DevioSettings, LoginToken = loginToken, SerialNumber = id, Settings = JsonConvert.SerializeObject(deviceSettings) }).Result;

                return result.Succeeded ? Ok(result.Response) : ReportFailure(result.Values, result.Code, result.Response);
            }
            catch (Exception e)
            {
#if DEBUG
                Logger.Log("in webAPI: " + nameof(SetDevioSettings) + ": " + e.Message);
#else
#pragma warning restore CA1031
#endif
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Atom Get Device Info.
        /// </summary>
        [HttpGet("~/api/Devices/Atom/{id}")]
        public IActionResult AtomGetDeviceInfo(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id)
        {
            var package = new AtomGetDeviceModel { SerialNumber = id };

            return SendRequest(sessionId, ManagerApi.AtomGetDeviceInformation, package, false);
        }

        /// <summary>
        /// Atom Set Credentials.
        /// </summary>
        [HttpPost("~/api/Devices/Atom/Credentials")]
        public IActionResult AtomSetCredentials(
            [FromHeader(Name = "SessionId")] string sessionId,
            [FromBody] AtomSetCredentialsPackage package)
        {
            return SendRequest(sessionId, ManagerApi.AtomSetCredentials, package?.Credentials, false);
        }

        /// <summary>
        /// Atom Set Settings.
        /// </summary>
        [HttpPost("~/api/Devices/Atom/Settings")]
        public IActionResult AtomSetName(
            [FromHeader(Name = "SessionId")] string sessionId,
            [FromBody] AtomSettingsPackage package)
        {
            return SendRequest(sessionId, ManagerApi.AtomSettings, package?.Info, false);
        }

        /// <summary>
        /// Atom Set Name.
        /// </summary>
        [HttpPost("~/api/Devices/Atom/Name")]
        public IActionResult AtomSetName(
            [FromHeader(Name = "SessionId")] string sessionId,
            [FromBody] AtomSetNamePackage package)
        {
            return SendRequest(sessionId, ManagerApi.AtomSetDeviceName, package?.Info, false);
        }

        /// <summary>
        /// Atom Set Test Tone.
        /// </summary>
        [HttpPut("~/api/Devices/Atom/Test")]
        public IActionResult AtomSetTestTone(
            [FromHeader(Name = "SessionId")] string sessionId,
            [FromBody] AtomSetTonePackage package)
        {
            return SendRequest(sessionId, ManagerApi.AtomSetTestTone, package?.Info, false);
        }

        /// <summary>
        /// Atom Set Audio.
        /// </summary>
        [HttpPut("~/api/Devices/Atom/Audio")]
        public IActionResult AtomSetAudio(
            [FromHeader(Name = "SessionId")] string sessionId,
            [FromBody] AtomSetAudioPackage package)
        {
            return SendRequest(sessionId, ManagerApi.AtomSetAudio, package?.Info, false);
        }

        /// <summary>
        /// DynasoundGetDeviceInfo.
        /// </summary>
        [HttpGet("~/api/Devices/Dynasound/{id}")]
        public IActionResult DynasoundGetDeviceInfo(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id)
        {
            var package = new DynasoundGetDeviceModel() { SerialNumber = id };

            return SendRequest(sessionId, ManagerApi.DynasoundGetDeviceInformation, package, false);
        }

        /// <summary>
        /// DynasoundPutReportWhenMissing.
        /// </summary>
        [HttpPut("~/api/Devices/Dynasound/{id}/ReportWhenMissing")]
        public IActionResult DynasoundPutReportWhenMissing(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            [FromBody] BoolValueModel bvModel)
        {
            return SendRequest(sessionId, ManagerApi.DynasoundPutReportWhenMissing, id, bvModel, false);
        }

        /// <summary>
        /// QtProGetDeviceInfo.
        /// </summary>
        [HttpGet("~/api/Devices/QtPro/{id}")]
        public IActionResult QtProGetDeviceInfo(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id)
        {
            var package = new QtProGetDeviceModel() { SerialNumber = id };

            return SendRequest(sessionId, ManagerApi.QtProGetDeviceInformation, package, false);
        }

        /// <summary>
        /// QtProClearErrors.
        /// </summary>
        [HttpPut("~/api/Devices/QtPro/{id}/ClearErrors")]
        public IActionResult QtProClearErrors(
            [FromHeader(Name = "SessionId")] string sessionId,
            string id,
            [FromBody] ClearErrorsModel clrModel)
        {
            var completeClear = false;

            if (clrModel != null)
            {
                completeClear = clrModel.ErrorsCleared;
            }

            return SendRequest(sessionId, ManagerApi.ClearErrors, id, clrModel, completeClear);
        }
    }
}
