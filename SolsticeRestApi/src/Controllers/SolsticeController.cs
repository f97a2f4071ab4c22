/*
 * Base class for the API controllers, holding the shared path from an HTTP request to the manager
 * and back. Actions build a command tuple, either directly or through SendRequest or GetWorkModel,
 * and pass it to AskManagerToDoWork. That method runs a new ManagerWorker and treats only manager
 * code 200 as success. Failures go to ReportFailure, which turns the manager's code into an HTTP
 * result. A 401 also carries a WWW-Authenticate header built by AddWWWAuthenticateHeader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using MelnoNia.Framework.Models;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    public class SolsticeController : Controller
    {
        /// <summary>
        /// These three constants form the header value "None realm=SageVue", which is sent with a
        /// manager 401.
        /// </summary>
        private const string AuthenticationHeaderKey = "WWW-Authenticate";
        private const string Method = "None";
        private const string Realm = "SageVue";

        /// <summary>
        /// Check the data for the result code and then handles it.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="resultCode"></param>
        /// <param name="resultData"></param>
        /// <returns></returns>
        protected IActionResult ReportFailure(Dictionary<string, string> results, int resultCode, string resultData)
        {

            var parsedResultCode = resultCode;
            var parsedResultData = resultData;

            // results is non-empty only for a well-formed reply, and then its Code and its
            // Message, not Data, decide the outcome. A reply lacking Message throws
            // KeyNotFoundException, which reaches the calling action's catch. With an empty
            // dictionary the passed values are used, so code 500 "Cannot connect to Manager" gives
            // 500.
            if (results.Any())
            {
                parsedResultCode = Convert.ToInt32(results[ManagerWorker.CodeKeyName]);
                parsedResultData = results[ManagerWorker.MessageKeyName];
            }

            switch (parsedResultCode)
            {
                case 400:
                    // Only this message is passed back to the client; any other 400 is sent
                    // without a body.
                    if (parsedResultData != null && parsedResultData.StartsWith("The specified network password is not correct"))
                    {
                        return BadRequest(parsedResultData);
                    }
                    return BadRequest();

                case 401:
                    AddWWWAuthenticateHeader(Method, Realm);
                    return StatusCode(401);

                case 403:
                    return StatusCode(403);

                // Code 0 comes from a call that threw or a reply that could not be used.
                case 0:
                case 500:
                    return StatusCode(500);

                case 501:
                    return StatusCode(501);

                case 503:
                    return StatusCode(503);

                // The two MfaCommonUtility codes are returned unchanged as the HTTP status.
                case MfaCommonUtility.ISANMFAUSER:
                    return StatusCode(MfaCommonUtility.ISANMFAUSER);

                case MfaCommonUtility.NOTANMFAUSER:
                    return StatusCode(MfaCommonUtility.NOTANMFAUSER);

                case 409:
                    return StatusCode(409);

                // Any unlisted code becomes 401 without the authenticate header.
                default:
                    return Unauthorized();
            }
        }

        /// <summary>
        /// queries manager
        /// </summary>
        /// <param name="work"></param>
        /// <returns></returns>
        protected async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> AskManagerToDoWork(object work)
        {
            // Default result when the worker throws: failure, code 0 (a 500 in ReportFailure) and
            // an empty dictionary.
            var result = new ValueTuple<bool, int, string, Dictionary<string, string>>(false, 0, string.Empty, new Dictionary<string, string>());

            try
            {
                // Each call makes a fresh worker with the default host and port and the unsecured
                // ws scheme.
                var managerWorker = new ManagerWorker();

                var workResult = await managerWorker.DoWork(work);

                // The worker's own Succeeded flag is not used, because success means code 200
                // only. For example, a reply with Code "204" gives false, and ReportFailure turns
                // 204 into a 401.
                result = new ValueTuple<bool, int, string, Dictionary<string, string>>(workResult.Item2 == 200,
                    workResult.Item2, workResult.Item3, workResult.Item4);
            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Empty when there is no HttpContext or no ApiVersion header.
        /// </summary>
        protected string ApiVersion => HttpContext?.Request.Headers["ApiVersion"].ToString() ?? string.Empty;

        /// <summary>
        /// Reads the action's attribute route template, so only attribute-routed actions can use
        /// it.
        /// </summary>
        string RouteTemplate => ControllerContext.ActionDescriptor.AttributeRouteInfo.Template;
        /// <summary>
        /// For example, a GET on an action whose template is api/ApiPermissions gives "GET
        /// /api/ApiPermissions".
        /// </summary>
        protected string CommandRoute => $"{HttpContext.Request.Method} /{RouteTemplate}";

        protected IActionResult SendRequest(string sessionId, string apiCommand, object model, bool allowNullModel = false)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // A null model passes only when the caller sets allowNullModel, and then the
                // two-item tuple is sent.
                if (model == null && !allowNullModel)
                {
                    return BadRequest("forgot data");
                }

                object managerApi = model == null
                    ? new Tuple<string, Guid>(apiCommand, guidResult)
                    : new Tuple<string, Guid, string>(apiCommand, guidResult, Newtonsoft.Json.JsonConvert.SerializeObject(model));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                return managerResult.Item1 ? Ok(managerResult.Item3)
                    : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Same flow with a device id, which is checked for null or empty and sent as the third
        /// tuple item; the serialized model, if there is one, is the fourth.
        /// </summary>
        protected IActionResult SendRequest(string sessionId, string apiCommand, string id, object model, bool allowNullModel = false)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out var guidResult) || guidResult == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                if (model == null && !allowNullModel)
                {
                    return BadRequest("forgot data");
                }

                object managerApi = model == null
                    ? new Tuple<string, Guid, string>(apiCommand, guidResult, id)
                    : new Tuple<string, Guid, string, string>(apiCommand, guidResult, id,Newtonsoft.Json.JsonConvert.SerializeObject(model));

                var managerResult = AskManagerToDoWork(managerApi).Result;

                return managerResult.Item1 ? Ok(managerResult.Item3)
                    : ReportFailure(managerResult.Item4, managerResult.Item2, managerResult.Item3);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// The message for the manager: the command route, the session and the values after them,
        /// in the tuple form that SendRequest sends (one or two values at most).
        /// </summary>
        protected object GetWorkModel(string command, Guid loginToken, params string[] values)
        {
            // Values past the second are ignored; for example, values "a", "b" and "c" give
            // (command, token, "a", "b").
            return values.Length switch
            {
                0 => new Tuple<string, Guid>(command, loginToken),
                1 => new Tuple<string, Guid, string>(command, loginToken, values[0]),
                _ => new Tuple<string, Guid, string, string>(command, loginToken, values[0], values[1])
            };
        }

        /// <summary>
        /// Adds the WWW-Authenciate Header key.
        /// </summary>
        /// <param name="method">Authentication Method used.</param>
        protected void AddWWWAuthenticateHeader(string method, string realm)
        {
            //Method and realm cannot be null or empty.
            if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(realm))
            {
                // If either value is missing, no header is added and nothing is reported.
                return;
            }
            Response.Headers.Add(AuthenticationHeaderKey, $"{method} realm={realm}");
        }
    }
}
