/*
 * Exposes the scheduler's REST endpoints and relays each one to the manager as a ManagerApi
 * message tagged with the caller's SessionId header. Most actions hand the session, message and
 * optional payload to the inherited SendRequest helper. Event-creation endpoints unwrap the
 * EventInfo property from their body packages. The action-update endpoint instead checks its
 * inputs itself, sends the serialized model through a ManagerWorker, and turns the manager's reply
 * into a response.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using SolsticeRestApi.Models;
using System.Net;
using Solstice.Common;

namespace SolsticeRestApi.Controllers
{
    using global::Solstice.Common.Models;
    using Swashbuckle.AspNetCore.SwaggerGen;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    [Route("api/Scheduler")]
    public class SchedulerController : SolsticeController
    {
        /// <summary>
        /// The list-style GET endpoints here, and the two later ones, pass true as SendRequest's
        /// last argument; the endpoints that carry a payload leave it off.
        /// </summary>
        [HttpGet]
        public IActionResult GetEventList([FromHeader(Name = "SessionId")] string sessionId)
        {
            return SendRequest(sessionId, ManagerApi.GetScheduleEvents, null, true);
        }

        [HttpPut("Disable")]
        public IActionResult DisableEvents([FromHeader(Name = "SessionId")] string sessionId, [FromBody] EventsModel events)
        {
            return SendRequest(sessionId, ManagerApi.DisableScheduleEvents, events);
        }

        [HttpPut("Enable")]
        public IActionResult EnableEvents([FromHeader(Name = "SessionId")] string sessionId, [FromBody] EventsModel events)
        {
            return SendRequest(sessionId, ManagerApi.EnableScheduleEvents, events);
        }

        /// <summary>
        /// The id route segment is passed to the manager as a raw string, with no parsing or checks
        /// here.
        /// </summary>
        [HttpGet("{id}")]
        public IActionResult GetEventData([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            return SendRequest(sessionId, ManagerApi.GetScheduleEventData, id);
        }

        [HttpGet("Extended/{id}")]
        public IActionResult GetEventExtendedData([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            return SendRequest(sessionId, ManagerApi.GetScheduleEventExtended, id);
        }

        [HttpDelete]
        public IActionResult DeleteEvents([FromHeader(Name = "SessionId")] string sessionId, [FromBody] EventsModel events)
        {
            return SendRequest(sessionId, ManagerApi.DeleteScheduleEvents, events);
        }

        /// <summary>
        /// A null body reaches SendRequest as a null payload through the null-conditional access,
        /// rather than throwing here.
        /// </summary>
        [HttpPost("Tesira/Preset")]
        public IActionResult CreateTesiraPresetEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.PresetEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.SchedulePreset, eventInfo?.EventInfo);
        }

        [HttpPost("Tesira/Reboot")]
        public IActionResult CreateTesiraRebootEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.TesiraDeviceListEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.ScheduleReboot, eventInfo?.EventInfo);
        }

        [HttpPost("Tesira/Firmware")]
        public IActionResult CreateTesiraFirmwareEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.TesiraFirmareEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.ScheduleFirmwareUpdate, eventInfo?.EventInfo);
        }

        [HttpPost("Devio/AutoSetup")]
        public IActionResult CreateAutoSetupEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.DeviceListEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.DevioScheduleAutoSetup, eventInfo?.EventInfo);
        }
        /// <summary>
        /// Uses the same package type as the auto-setup endpoint; only the manager message differs.
        /// </summary>
        [HttpPost("Devio/Reboot")]
        public IActionResult CreateDevioRebootEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.DeviceListEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.DevioScheduleReboot, eventInfo?.EventInfo);
        }

        [HttpPost("Devio/Firmware")]
        public IActionResult CreateDevioFirmwareEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.DevioFirmwareEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.DevioScheduleFirmwareUpdate, eventInfo?.EventInfo);
        }

        [HttpPost("Atom/Firmware")]
        public IActionResult CreateAtomFirmwareEvent([FromHeader(Name = "SessionId")] string sessionId, [FromBody] Models.AtomFirmwareEventPackage eventInfo)
        {
            return SendRequest(sessionId, ManagerApi.AtomScheduleFirmwareUpdate, eventInfo?.EventInfo);
        }

        /// <summary>
        /// Get all scheduler actions, returning a list of actions
        /// </summary>
        /// <returns></returns>
        /// <response code="200">Success list is returned</response>
        /// <response code="500">API or Manager failure</response>
        // GET api/Scheduler/Actions
        [HttpGet("/api/Scheduler/Actions")]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            // The leading slash makes the route absolute, so the controller's Route prefix is not
            // added in front of it.
            return SendRequest(sessionId, ManagerApi.GenericGetSchedulerActions, null, true);
        }

        /// <summary>
        /// Update scheduler action on the list at known row on the table
        /// </summary>
        /// <returns></returns>
        /// <response code="200">Success list is returned</response>
        /// <response code="500">API or Manager failure</response>
        // PUT api/Scheduler/Action
        [HttpPut("/api/Scheduler/Action")]
        public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] PutScheduledEventModelWrapper scheduleModel)
        {
            try
            {
                // obtain the logged in user token and ensure it`s valid
                var loginToken = new Guid();
                // Format "D" accepts only the hyphenated 32-digit form. A session that parses but
                // equals Guid.Empty is also rejected, and both cases return 400.
                if (!Guid.TryParseExact(sessionId, "D", out loginToken) || loginToken == Guid.Empty)
                    return BadRequest("forgot session cookie");
                if (null == scheduleModel || null == scheduleModel.EventInfo)
                    return BadRequest("forgot model information");
                // Blocks on the async helper with Result. That helper catches its own exceptions,
                // so a manager failure comes back as a tuple rather than reaching the catch below.
                var (success, code, message, errors) = AskManagerToGetSchedulerActions(loginToken, scheduleModel.EventInfo).Result;
                // Success yields 200 with the manager's message as the body. Otherwise the
                // manager's code and per-field errors go to ReportFailure.
                return success ? Ok(message) : ReportFailure(errors, code, message);
            }
            catch (Exception)
            {
                // Any exception thrown here returns a bare 500 with no body.
                return StatusCode((int)HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Despite its name, this helper sends GenericPutSchedulerAction, carrying the event model
        /// as JSON.
        /// </summary>
        async Task<(bool Success, int Code, string Message, Dictionary<string,string> Errors)> AskManagerToGetSchedulerActions(Guid loginToken, PutScheduledEventModel data)
        {
            try
            {
                var msg = ManagerApi.GenericPutSchedulerAction;
                // The model is serialized with Newtonsoft before sending, so the manager receives
                // a JSON string alongside the login token.
                var (success, code, message, errors) = await new ManagerWorker().DoWork(new RestApiRequestModel<string, Guid, string>(msg, loginToken, Newtonsoft.Json.JsonConvert.SerializeObject(data)));
                // Only an exact 200 counts as success. For example, a 204 from the manager is
                // returned as a failure that still carries code 204.
                return (code == 200, code, message, errors);
            }
            catch (Exception)
            { }
            // Reached only after an exception. The caller then sees failure with code 0, an empty
            // message and no errors.
            return (false, 0, string.Empty, new Dictionary<string, string>());
        }

        /// <summary>
        /// Get all scheduler actions, returning a list of extended actions
        /// and data information
        /// </summary>
        /// <returns></returns>
        /// <response code="200">Success list is returned</response>
        /// <response code="500">API or Manager failure</response>
        // GET api/Scheduler/Extended
        [HttpGet("/api/Scheduler/Extended")]
        public IActionResult GetEvents([FromHeader(Name = "SessionId")] string sessionId)
        {
            return SendRequest(sessionId, ManagerApi.GetScheduleEventsExtended, null, true);
        }
    }
}
