/*
 * Handles sign-in through a plain credential login, a multi-factor login and a request to send an
 * MFA code, none of which reads a SessionId header. Each action serializes its input to JSON and
 * forwards it under a ManagerApi operation, either through a ManagerWorker in a private helper or
 * through the inherited AskManagerToDoWork. A 200 from the manager returns its data as the
 * response body. The plain login has one extra outcome: a status equal to
 * MfaCommonUtility.ISANMFAUSER is returned directly with its data instead of going through
 * ReportFailure.
 */
using MelnoNia.Framework.Models;
using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Solstice.Common;
using SolsticeRestApi.Models;

namespace SolsticeRestApi.Controllers
{
    [Route("api/[controller]")]
    public class LoginController : SolsticeController
    {
        [HttpPost]
        public IActionResult Set([FromBody] LoginCredentialsPackage? credentials)
        {
            try
            {
                // The log line runs before validation; a missing package reaches the 400 check below.
                QuickLogger.WriteLog($"{ManagerApi.Login} ({credentials?.Credentials?.UserName}, {QuickLogger.ObscurePassword(credentials?.Credentials?.Password)})", QuickLogger.LogTag.RestApi);

                // Both UserName and Password must be non-empty. Because of the short-circuit,
                // credentials.Credentials is dereferenced only after the null-conditional check
                // has shown it exists.
                if (string.IsNullOrEmpty(credentials?.Credentials?.UserName) || string.IsNullOrEmpty(credentials.Credentials.Password))
                {
                    return BadRequest("No credentials provided.");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToLogin(credentials.Credentials).Result;
                if (success)
                {
                    return Ok(data);
                }
                else if (status == MfaCommonUtility.ISANMFAUSER)
                {
                    return StatusCode(status, data);
                }
                else
                {
                    return ReportFailure(errors, status, data);
                }
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("LoginMfa")]
        public IActionResult LoginMfa([FromBody] CredentialsPackageMfa credentials)
        {
            try
            {
                // Applies the same non-empty UserName and Password rule as the plain login, here
                // to the MFA credential package.
                if (string.IsNullOrEmpty(credentials?.Credentials?.UserName) || string.IsNullOrEmpty(credentials.Credentials.Password))
                {
                    return BadRequest("No credentials provided.");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToLoginMfa(credentials).Result;
                if (success)
                {
                    return Ok(data);
                }
                else
                {
                    return ReportFailure(errors, status, data);
                }
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        [HttpPost("SendMfaCode")]
        public IActionResult SendMfaCode([FromBody] SendMfaModel sendMfa)
        {
            // No input check is made here; the SendMfaModel is serialized as received and sent
            // under ManagerApi.MFASend with no session Guid.
            try
            {
                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, string>(ManagerApi.MFASend, JsonConvert.SerializeObject(sendMfa))).Result;
                return success ? Ok(data) : ReportFailure(errors, status, data);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToLogin(LoginCredentialsModel model)
        {
            try
            {
                // Only the inner LoginCredentialsModel is sent, as a JSON string with no Guid in
                // the request model; success is recomputed as status == 200.
                var worker = new ManagerWorker();
                (_, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, string>(ManagerApi.Login, JsonConvert.SerializeObject(model)));
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            // Fallback after a thrown exception: not successful, status 0, empty data and errors.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        private async Task<(bool success, int status, string data, Dictionary<string, string> errors)> AskManagerToLoginMfa(CredentialsPackageMfa credentials)
        {
            try
            {
                // Only credentials.Credentials is serialized for ManagerApi.MFALoginMfa, so the
                // package wrapper is not sent on.
                var worker = new ManagerWorker();
                (_, var status, var data, var errors) = await worker.DoWork(new RestApiRequestModel<string, string>(ManagerApi.MFALoginMfa, JsonConvert.SerializeObject(credentials.Credentials)));
                return (status == 200, status, data, errors);
            }
            catch (Exception) { }

            return (false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
