/*
 * Exposes device profile operations over HTTP by passing each request to the manager through the
 * inherited AskManagerToDoWork call. Every action first parses the SessionId header as a guid,
 * then checks its route or body input. It sends an anonymous object naming the ManagerApi entry,
 * the session guid and those inputs, and blocks on the task's Result. A true result becomes 200,
 * with the manager payload in every action except Create. A false result goes to the inherited
 * ReportFailure, and any exception becomes a bare 500.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using Solstice.Common;

namespace SolsticeRestApi.Controllers.Solstice
{
    /// <summary>
    /// A literal prefix rather than the [controller] token, so renaming the class does not move
    /// these endpoints.
    /// </summary>
    [Route("api/DeviceProfile")]
    public class DeviceProfileController : SolsticeController
    {
        // POST: api/DeviceProfile
        [HttpPost]
        public IActionResult Create([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.DeviceProfilePackage deviceProfile)
        {
            try
            {
                // The "D" format accepts only the 36-character hyphenated 8-4-4-4-12 form. A guid
                // in braces, 32 bare digits, or a missing header all fail to parse and give 400.
                // The empty guid parses but is rejected as well, so the manager is never contacted
                // without a usable session.
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                // Only the package itself is checked. A package whose inner DeviceProfile is null
                // still goes on, and Newtonsoft serializes that null as the text null.
                if (deviceProfile == null)
                {
                    return BadRequest("forgot data");
                }

                // The inner DeviceProfile, not the package, is turned into a JSON string and
                // passed as dataString. Reading Result blocks the request thread until the manager
                // call finishes, and a failure surfaces as an AggregateException that the catch
                // below turns into 500.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.CreateDeviceProfile, sessionId = guid, dataString = JsonConvert.SerializeObject(deviceProfile.DeviceProfile) }).Result;
                if (result)
                {
                    // Create answers 200 with an empty body; any payload from the manager is
                    // dropped.
                    return Ok();
                }

                // Failure handling lives in the inherited ReportFailure, which receives the
                // manager's properties, status code and payload in that order.
                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                // Header parsing, serialization and manager-call errors all land here; the
                // exception detail is discarded and only status 500 is returned.
                return StatusCode(500);
            }
        }

        // GET: api/DeviceProfile/guid
        [HttpGet("{id}")]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                // The id is forwarded as the raw route string; no guid parsing happens here even
                // though the route comment shows a guid.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetDeviceProfile, sessionId = guid, id = id }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // GET: api/DeviceProfile/New/profiletype
        [HttpGet("New/{profiletype}")]
        public IActionResult GetNew([FromHeader(Name = "SessionId")] string sessionId, string profiletype)
        {
            // Returns the manager's payload for a new profile of the requested type; nothing is
            // stored by this call on the controller's side.
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(profiletype))
                {
                    return BadRequest("forgot profile type");
                }

                // profiletype goes on exactly as it appeared in the route, so any matching of
                // spelling or case happens in the manager, not here.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetDeviceProfileNew, sessionId = guid, profiletype = profiletype }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/DeviceProfile/ApplyDeviceProfile/id/serialnumber
        [HttpPut("ApplyDeviceProfile/{id}/{serialNumber}")]
        public IActionResult ApplyProfileToDevice([FromHeader(Name = "SessionId")] string sessionId, string id, string serialNumber, [FromBody] SolsticeRestApi.Models.CredentialsPackage credentialsPackage)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device profile id");
                }
                if (string.IsNullOrEmpty(serialNumber))
                {
                    return BadRequest("forgot serial number");
                }

                // Credentials are optional. With no body, or with a body lacking a Credentials
                // object, both values stay empty strings and the call still proceeds.
                string userName = string.Empty;
                string password = string.Empty;

                if (credentialsPackage != null && credentialsPackage.Credentials != null)
                {
                    // When Credentials exists but a member is null, that null is forwarded as is
                    // rather than being replaced with an empty string.
                    userName = credentialsPackage.Credentials.UserName;
                    password = credentialsPackage.Credentials.Password;
                }

                // The profile id, serial number and credentials travel together in one object to
                // ManagerApi.ApplyDeviceProfile, alongside the session guid.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.ApplyDeviceProfile, sessionId = guid, id = id, serialNumber = serialNumber, userName = userName, password = password }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/DeviceProfile/ApplyProfileToDevices/id
        [HttpPut("ApplyProfileToDevices/{id}")]
        public IActionResult ApplyProfileToDevices([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device profile id");
                }

                // Unlike the single-device action above, no serial number or credentials are sent,
                // only the profile id and session.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.ApplyProfileToDevices, sessionId = guid, id = id }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/DeviceProfile
        [HttpPut]
        public IActionResult Update([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.DeviceProfilePackage deviceProfile)
        {
            // Same checks as Create, but a successful update returns the manager payload rather
            // than an empty 200.
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (deviceProfile == null)
                {
                    return BadRequest("forgot data");
                }

                // As in Create, only the inner DeviceProfile is serialized into dataString, so
                // both actions hand the manager the same JSON shape.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.UpdateDeviceProfile, sessionId = guid, dataString = JsonConvert.SerializeObject(deviceProfile.DeviceProfile) }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // DELETE: api/DeviceProfile/guid
        [HttpDelete("{id}")]
        public IActionResult Delete([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                // Deletion is requested with the route id alone; no request body is read.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.DeleteDeviceProfile, sessionId = guid, id = id }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // GET: api/DeviceProfile
        [HttpGet()]
        public IActionResult Get([FromHeader(Name = "SessionId")] string sessionId)
        {
            // This action shares the name Get with the id action. ASP.NET Core tells them apart by
            // route template, and this one matches the bare prefix with no id segment.
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // Only the session guid is sent, so the manager alone decides which profiles the
                // list contains.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetDeviceProfiles, sessionId = guid }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // GET: api/DeviceProfile/SetMonitorDevices
        [HttpGet("SetMonitorDevices")]
        public IActionResult GetMonitorDevices([FromHeader(Name = "SessionId")] string sessionId)
        {
            // This GET uses the same SetMonitorDevices path as the PUT below. The two differ only
            // by HTTP method and the PUT's extra value segment.
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetMonitorDevices, sessionId = guid }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/DeviceProfile/SetMonitorDevices/monitorDevices
        [HttpPut("SetMonitorDevices/{monitorDevices}")]
        public IActionResult SetMonitorDevices([FromHeader(Name = "SessionId")] string sessionId, string monitorDevices)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(monitorDevices))
                {
                    return BadRequest("forgot monitor devices");
                }


                // monitorDevices arrives as one route segment and is forwarded as an unparsed
                // string; any list format inside it is left to the manager.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.SetMonitorDevices, sessionId = guid, monitorDevices = monitorDevices }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // GET: api/DeviceProfile/Assignments/id
        [HttpGet("Assignments/{id}")]
        public IActionResult GetAssignments([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // The {id} segment is required for this template to match, and its value is passed
                // on unchanged.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetProfileDeviceAssignments, sessionId = guid, id = id }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// PUT api/DeviceProfile/Assignments serializes the whole body model, not an inner member,
        /// into a JSON string. That string is sent under the name deviceProfileAssignment.
        /// </summary>
        [HttpPut("Assignments")]
        public IActionResult UpdateDeviceAssignment([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.ProfileAssignmentPutModel deviceProfileAssignment)
        {

            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (deviceProfileAssignment == null)
                {
                    return BadRequest("forgot data");
                }
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.UpdateProfileDeviceAssignment, sessionId = guid, deviceProfileAssignment = JsonConvert.SerializeObject(deviceProfileAssignment) }).Result;

                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // DELETE: api/DeviceProfile/Assignments/guid
        [HttpDelete("Assignments/{id}")]
        public IActionResult ClearProfileDeviceAssignments([FromHeader(Name = "SessionId")] string sessionId, string id)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (string.IsNullOrEmpty(id))
                {
                    return BadRequest("forgot device id");
                }

                // This uses the same path as the GET Assignments/{id} action. The DELETE verb
                // selects this action and its ManagerApi entry for clearing the assignments.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.ClearProfileDeviceAssignments, sessionId = guid, id = id }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }
    }
}
