/*
 * Passes fault and fault-profile requests to the manager in the same shape as the other Solstice
 * controllers. Each action checks that the SessionId header is a non-empty "D" guid and checks its
 * key or body. It then calls the inherited AskManagerToDoWork with a ManagerApi entry and blocks
 * on its Result. GetFaults, GetFaultProfile and ResetFaults return the manager payload on success,
 * while update, clone and delete answer 200 with no body. Failures go to the inherited
 * ReportFailure, and exceptions become 500.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using Solstice.Common;

namespace SolsticeRestApi.Controllers.Solstice
{
    /// <summary>
    /// A literal route prefix, independent of the class name.
    /// </summary>
    [Route("api/FaultProfile")]
    public class FaultProfileController : SolsticeController
    {
        // GET: api/FaultProfile/GetFaults
        [HttpGet("GetFaults")]
        public IActionResult GetFaults([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                // A missing header, a value not in "D" form, or the empty guid each end in 400
                // before the manager is contacted.
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                // Only the ManagerApi entry and the session guid are sent, and the fault list
                // comes back as the payload.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetFaults, sessionId = guid }).Result;
                if (result)
                {
                    return Ok(payload);
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                // Exceptions, including the AggregateException that Result raises when the manager
                // call fails, lose their detail and become a plain 500.
                return StatusCode(500);
            }
        }

        // GET: api/FaultProfile/GetFaultProfile/faultKey
        [HttpGet("GetFaultProfile/{faultKey}")]
        public IActionResult GetFaultProfile([FromHeader(Name = "SessionId")] string sessionId, string faultKey)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if(string.IsNullOrEmpty(faultKey))
                {
                    return BadRequest("forgot fault key");
                }
                // faultKey is forwarded as the raw route string, with no parsing or normalising
                // here.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.GetFaultProfile, sessionId = guid, faultKey = faultKey }).Result;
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

        // PUT: api/FaultProfile
        [HttpPut]
        public IActionResult UpdateFaultProfiles([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.FaultProfilePutModel faultProfile)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (faultProfile == null)
                {
                    return BadRequest("forgot data");
                }

                // The entire put model is serialized to a JSON string under the member name
                // faultProfile.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.UpdateFaultProfiles, sessionId = guid, faultProfile = JsonConvert.SerializeObject(faultProfile) }).Result;
                if (result)
                {
                    return Ok();
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/FaultProfile/CloneFaultProfile
        [HttpPut("CloneFaultProfile")]
        public IActionResult CloneFaultProfile([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.FaultProfileClonePutModel cloneProfile)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (cloneProfile == null)
                {
                    return BadRequest("forgot data");
                }

                // The clone request is passed whole as JSON under cloneProfile. A successful clone
                // answers 200 without the payload.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.CloneFaultProfile, sessionId = guid, cloneProfile = JsonConvert.SerializeObject(cloneProfile) }).Result;
                if (result)
                {
                    return Ok();
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // PUT: api/FaultProfile/DeleteFaultProfiles
        [HttpPut("DeleteFaultProfiles")]
        public IActionResult DeleteFaultProfiles([FromHeader(Name = "SessionId")] string sessionId, [FromBody] SolsticeRestApi.Models.FaultProfileDeleteModel faultProfile)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                if (faultProfile == null)
                {
                    return BadRequest("forgot data");
                }

                // Deletion uses PUT so the profiles to remove can travel in the request body. The
                // member name faultProfile is reused here for a different model type than in the
                // update.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.DeleteFaultProfiles, sessionId = guid, faultProfile = JsonConvert.SerializeObject(faultProfile) }).Result;
                if (result)
                {
                    return Ok();
                }

                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        // DELETE: api/FaultProfile/ResetFaults
        [HttpDelete("ResetFaults")]
        public IActionResult ResetFaults([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid guid) || guid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }
                // ResetFaults takes no key and no body, only the session guid, and returns
                // whatever payload the manager gives back.
                var (result, statusCode, payload, properties) = AskManagerToDoWork(new { uriPath = ManagerApi.ResetFaults, sessionId = guid }).Result;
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
