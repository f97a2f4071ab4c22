/*
 * Serves LDAP directory lookups and LDAP group-role settings, forwarding each session-scoped
 * request to the manager through the inherited AskManagerToDoWork. Each action validates the
 * SessionId header, checks its own input, and builds a RestApiRequestModel. That model carries a
 * ManagerApi operation, the session Guid and, where needed, a string payload, and the action waits
 * synchronously on the result. Successful calls return the manager's data as the body, except the
 * group-role update, which returns an empty 200. Unsuccessful calls go to ReportFailure, and
 * exceptions become a bare 500.
 */
using System;
using System.Collections.Generic;
using MelnoNia.Framework.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SolsticeRestApi.Models;
using Solstice.Common;
using System.Linq;

namespace SolsticeRestApi.Controllers
{
    [Route("api/Ldap")]
    public class LdapUserController : SolsticeController
    {
        /// <summary>
        /// baseDN has no binding attribute, so it is bound from the request values such as the
        /// query string, e.g. GET api/Ldap?baseDN=dc=example,dc=com.
        /// </summary>
        [HttpGet]
        public IActionResult GetLdapUsers([FromHeader(Name = "SessionId")] string sessionId, string baseDN)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // Null and empty strings are refused; any other text, including whitespace, is
                // passed to the manager unchanged as the third request value.
                if (string.IsNullOrEmpty(baseDN))
                {
                    return BadRequest("forgot baseDN");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.GetLdapEntries, sessionIdGuid, baseDN)).Result;
                // Unlike the other controllers' private helpers, this controller does no status
                // comparison of its own; success is taken from the tuple AskManagerToDoWork
                // returns.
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

        /// <summary>
        /// This segment is appended to the api/Ldap base route, so the endpoint is POST
        /// api/Ldap/RequestPage.
        /// </summary>
        [HttpPost("RequestPage")]
        public IActionResult GetLdapUsersPaged([FromHeader(Name = "SessionId")] string sessionId, [FromBody] LdapPageRequestModelPackage ldapPageRequestModel)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // Both the package and its inner model must be present. Only the inner
                // LdapPageRequestModel is serialized for the manager, so the wrapper object is
                // never sent on.
                if (ldapPageRequestModel == null || ldapPageRequestModel.LdapPageRequestModel == null)
                {
                    return BadRequest("forgot LDAP Page Request Model");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.GetLdapEntriesPaged, sessionIdGuid, JsonConvert.SerializeObject(ldapPageRequestModel.LdapPageRequestModel))).Result;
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

        [HttpPost("UserSearch")]
        public IActionResult PostSearchForLdapUser([FromHeader(Name = "SessionId")] string sessionId, [FromBody] LdapUserSearchModelPackage ldapUserSearchModelPackage)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // Uses the same two-level null check as the paged request. The search model inside
                // the package becomes the JSON payload for ManagerApi.PostLdapUserSearch.
                if (ldapUserSearchModelPackage == null || ldapUserSearchModelPackage.LdapUserSearchModel == null)
                {
                    return BadRequest("forgot LDAP User Search Model");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.PostLdapUserSearch, sessionIdGuid, JsonConvert.SerializeObject(ldapUserSearchModelPackage.LdapUserSearchModel))).Result;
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
        /// <summary>
        /// Takes no body. The session Guid alone is sent with ManagerApi.PostLdapClearCache, and
        /// the manager's data is echoed back on success.
        /// </summary>
        [HttpPost("ClearCache")]
        public IActionResult PostLdapClearCache([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid>(ManagerApi.PostLdapClearCache, sessionIdGuid)).Result;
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

        /// <summary>
        /// Reads the group-role mapping through ManagerApi.GetLdapGroupRoles and returns the
        /// manager's data string unchanged.
        /// </summary>
        [HttpGet("GroupRoles")]
        public IActionResult GetLdapGroupRoles([FromHeader(Name = "SessionId")] string sessionId)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid>(ManagerApi.GetLdapGroupRoles, sessionIdGuid)).Result;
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

        [HttpPut("GroupRoles")]
        public IActionResult UpdateLdapGroupRoles([FromHeader(Name = "SessionId")] string sessionId, [FromBody] LdapGroupRoleCollection ldapGroupRoles)
        {
            try
            {
                if (!Guid.TryParseExact(sessionId, "D", out Guid sessionIdGuid) || sessionIdGuid == Guid.Empty)
                {
                    return BadRequest("forgot session cookie");
                }

                // An empty LdapGroupRoles sequence is rejected as well as a null one, so every
                // forwarded update carries at least one entry. The paged and search endpoints send
                // only an inner member; here the whole collection object is serialized.
                if (ldapGroupRoles == null || ldapGroupRoles.LdapGroupRoles == null || !ldapGroupRoles.LdapGroupRoles.Any())
                {
                    return BadRequest("forgot LDAP Group Roles");
                }

                (bool success, int status, string data, Dictionary<string, string> errors) = AskManagerToDoWork(new RestApiRequestModel<string, Guid, string>(ManagerApi.UpdateLdapGroupRoles, sessionIdGuid, JsonConvert.SerializeObject(ldapGroupRoles))).Result;
                if (success)
                {
                    // On success the manager's data is not returned; the client receives 200 with
                    // an empty body.
                    return Ok();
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
    }
}
