/*
 * Exercises the REST routes for users, API permissions, role aliases, MFA and LDAP through the
 * shared harness, one HTTP request per assertion. Each request goes through Send, which returns a
 * status and body pair; most tests then hand that reply to AssertManagerWasSent with the command
 * name the route should map to and the values that must appear with it. Calls that omit session:
 * false carry the harness session, which is why SessionId is the expected value for parameterless
 * reads. The last test sends malformed or sessionless requests and pins each refusal to an exact
 * status and message.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// Users, permissions, role aliases, MFA and LDAP.
    /// </summary>
    [TestClass]
    public class UsersTests
    {
        /// <summary>
        /// Request body shared by the create and update tests, with the user fields nested under a
        /// LocalUser key; the update test expects its id, full name and role to reach the command.
        /// </summary>
        private static readonly object LocalUser = new { LocalUser = new { UserId = "u7", UserName = "ana", Password = "pw", FullName = "Ana Lima", Role = "Admin" } };

        [TestMethod]
        public void Users_AreListed()
        {
            // A list call has no arguments of its own, so the session id is the only value
            // expected with the command.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Users"), "GET /api/Users", SessionId);
        }

        [TestMethod]
        public void User_IsCreated()
        {
            // Creation is checked only by its reply, which must be OK with an empty body, not by
            // the command it produces.
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Post, "api/User", LocalUser));
        }

        [TestMethod]
        public void User_IsReadUpdatedAndDeleted()
        {
            // The route's id segment is expected back as a plain value under the generic "id"
            // command name.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/User/u7"), "GET /api/User/id", "u7");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/User", LocalUser), "PUT /api/User", "u7", "Ana Lima", "Admin");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/User/u7"), "DELETE /api/User/id", "u7");
        }

        [TestMethod]
        public void UserInfo_IsReadByNameAndByBody()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/User/Info?userName=ana"), "GET /api/User/Info", "ana");
            // The body-based lookup is expected to map to the same command as the query-string
            // lookup above, so both must carry the user name through.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/User/ExtractInfo", new { ExtractUserInfoRequest = new { UserName = "bea" } }), "GET /api/User/Info", "bea");
        }

        [TestMethod]
        public void UserPreferences_AreUpdated()
        {
            // The route is written in lower case here yet must map to the Info command, so the
            // route match cannot depend on letter case.
            var reply = Send(HttpMethod.Put, "api/User/info", new { Preferences = new { UserName = "ana", Preferences = "dark theme" } });
            AssertManagerWasSent(reply, "PUT /api/User/Info", "ana", "dark theme");
        }

        [TestMethod]
        public void TesiraUser_IsCreatedAndDeleted()
        {
            // The serial-number segment and both credentials must reach the create command; the
            // delete below needs only the serial and user name.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/TesiraUser/Create/SN42", new { TesiraUser = new { Username = "tech", Password = "secret" } }), "POST /api/TesiraUser/Create/{id}", "SN42", "tech", "secret");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/TesiraUser/Delete/SN42", new { TesiraUser = new { Username = "tech" } }), "DELETE /api/TesiraUser/Delete/{id}", "SN42", "tech");
        }

        [TestMethod]
        public void ApiPermissions_AreReadAndUpdated()
        {
            var permissions = new { ApiPermissions = new[] { new { Allowed = true, Command = "GET /api/Users", Role = "Observer" } } };
            AssertManagerWasSent(Send(HttpMethod.Get, "api/ApiPermissions"), "GET /api/ApiPermissions", SessionId);
            // The update is judged only by an OK reply with an empty body.
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Put, "api/ApiPermissions", permissions));
        }

        [TestMethod]
        public void ApiPermissionsForRole_AreReadAndUpdated()
        {
            var permissions = new { ApiPermissions = new[] { new { Allowed = false, Command = "PUT /api/Settings", Role = "Operator" } } };
            AssertManagerWasSent(Send(HttpMethod.Get, "api/ApiPermissionsForRole?role=Operator"), "GET /api/ApiPermissionsForRole", "Operator");
            // Unlike the general permissions update, only the status is compared here, so any
            // reply body passes.
            Assert.AreEqual(HttpStatusCode.OK, Send(HttpMethod.Put, "api/ApiPermissionsForRole", permissions).Status);
        }

        [TestMethod]
        public void RoleAliases_AreReadAndUpdated()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/RoleAlias"), "GET /api/RoleAlias", SessionId);
            var aliases = new { RoleAliasModels = new[] { new { Role = "Admin", Alias = "Boss" } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/RoleAlias", aliases), "PUT /api/RoleAlias", "Admin", "Boss");
        }

        [TestMethod]
        public void Mfa_FormatsAreRead()
        {
            // Sent with session: false, since these credentials stand in for a session; only the
            // user name is expected in the command.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/MfaFormats/User", new { UserName = "ana", Password = "pw" }, session: false), "POST /api/Mfa/MfaFormats/User", "ana");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Mfa/MfaFormats"), "GET /api/Mfa/MfaFormats", SessionId);
        }

        [TestMethod]
        public void Mfa_MethodsAreEnabledMadePrimaryAndRemoved()
        {
            // For SMS the target and gateway must be forwarded, while the Email call below checks
            // the target and the code instead.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/EnableMfa/SMS", new { MfaCode = "111222", Target = "5551234567", GatewayId = "gw1" }), "POST /api/Mfa/EnableMfa/SMS", "5551234567", "gw1");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/EnableMfa/Email", new { MfaCode = "333444", Target = "ana@example.com" }), "POST /api/Mfa/EnableMfa/Email", "ana@example.com", "333444");
            // The type segment is expected inside a JSON pair with unescaped quotes, keeping the
            // lower-case value from the route.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/SetPrimaryMfa/sms"), "POST /api/Mfa/SetPrimaryMfa/{mfaType}", "\"MfaType\":\"sms\"");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Mfa/email"), "DELETE /api/Mfa/{mfaType}", "email");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Mfa/RemoveMfa/bea"), "DELETE /api/Mfa/RemoveMfa/{username}", "bea");
        }

        [TestMethod]
        public void Mfa_UsersAreVerifiedAndAuthorized()
        {
            // The same code sits in both the route and the body; the command must carry it along
            // with the device id.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/MfaVerification/555666", new { VerificationCode = "555666", DeviceId = "browser1" }), "POST /api/Mfa/MfaVerification/{mfaCode}", "555666", "browser1");
            // The route is Verification/User but the expected command name is
            // MfaVerification/User, so the harness matches on the mapped name rather than the URL.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/Verification/User", new { UserName = "ana", Password = "pw", VerificationCode = "777888" }, session: false), "POST /api/Mfa/MfaVerification/User", "ana", "777888");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/UserIsAuthorized?loginDevice=browser1"), "POST /api/Mfa/UserIsAuthorized", "browser1");
        }

        [TestMethod]
        public void MfaGlobal_IsReadAndSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Mfa/MfaGlobal"), "GET /api/Mfa/MfaGlobal", SessionId);
            // The expected fragment has a backslash before the quote, so the boolean is matched in
            // its escaped form, unlike the unescaped MfaType pair above.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Mfa/MfaGlobal", new { MustUseMfa = true }), "POST /api/Mfa/MfaGlobal", "MustUseMfa\\\":true");
        }

        [TestMethod]
        public void LdapConfiguration_IsReadAndSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/LdapConfiguration"), "GET /api/LdapConfiguration", SessionId);
            var configuration = new { LdapConfiguration = new { Enabled = true, HostName = "ldap.example.com", Port = 636, BaseDN = "dc=example" } };
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Post, "api/LdapConfiguration", configuration));
        }

        [TestMethod]
        public void Ldap_EntriesArePagedAndSearched()
        {
            // The base DN arrives URL-encoded as dc%3Dexample and must reach the command decoded
            // as dc=example.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Ldap?baseDN=dc%3Dexample"), "GET /api/Ldap", "dc=example");
            // The page size is matched in escaped JSON form, as with the MFA flag, together with
            // the distinguished name.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Ldap/RequestPage", new { LdapPageRequestModel = new { DistinguishedName = "ou=staff", PageIndex = 2, PageSize = 50 } }), "POST /api/Ldap/RequestPage", "ou=staff", "PageSize\\\":50");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Ldap/UserSearch", new { LdapUserSearchModel = new { UserSearchRequest = "lima" } }), "POST /api/Ldap/UserSearch", "lima");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Ldap/ClearCache"), "POST /api/Ldap/ClearCache", SessionId);
        }

        [TestMethod]
        public void LdapGroupRoles_AreReadAndUpdated()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Ldap/GroupRoles"), "GET /api/Ldap/GroupRoles", SessionId);
            var roles = new { LdapGroupRoles = new[] { new { GroupName = "cn=av-team", Role = "Operator" } } };
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Put, "api/Ldap/GroupRoles", roles));
        }

        [TestMethod]
        public void UserRoutes_RefuseWhatTheyCheck()
        {
            // Read routes that need a session, each tried without one.
            foreach (var (method, route) in new[] { (HttpMethod.Get, "api/Users"), (HttpMethod.Get, "api/User/u7"), (HttpMethod.Get, "api/RoleAlias"), (HttpMethod.Get, "api/ApiPermissions"), (HttpMethod.Get, "api/Mfa/MfaGlobal"), (HttpMethod.Get, "api/LdapConfiguration"), (HttpMethod.Get, "api/Ldap/GroupRoles") })
            {
                // The route is passed as the assertion message so a failure names the route that
                // broke.
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(method, route, session: false), route);
            }
            // Without a session this route gives its own message, distinct from the shared one
            // above.
            Assert.AreEqual((HttpStatusCode.BadRequest, "Could not process request: no session cookie"), Send(HttpMethod.Post, "api/TesiraUser/Create/SN42", "null", session: false));
            // The literal body "null" with a valid session must be refused as missing data.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Post, "api/User", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "no username provided"), Send(HttpMethod.Post, "api/User/ExtractInfo", new { ExtractUserInfoRequest = new { UserName = "" } }));
            // The message must match exactly as written, spelling included.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot uesr role"), Send(HttpMethod.Get, "api/ApiPermissionsForRole"));
            // An empty array is refused just like absent data; the group-roles update below
            // follows the same rule.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot api permissions"), Send(HttpMethod.Put, "api/ApiPermissions", new { ApiPermissions = new object[0] }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot baseDN"), Send(HttpMethod.Get, "api/Ldap"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot LDAP Group Roles"), Send(HttpMethod.Put, "api/Ldap/GroupRoles", new { LdapGroupRoles = new object[0] }));
            // A user name without a password is refused before any session check, since the call
            // is sessionless.
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), Send(HttpMethod.Post, "api/Mfa/Verification/User", new { UserName = "ana" }, session: false));
        }
    }
}
