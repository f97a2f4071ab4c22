/*
 * Drives the device profile and fault profile routes through the shared harness. Read and update
 * calls expect status OK and a reply that contains the route label and inputs. Profile creation
 * and the fault profile update, clone and delete calls instead expect OK with an empty body. Ids
 * taken from the path, such as P1 or F12, are expected back under labels ending in id,
 * serialNumber, profiletype or faultKey. The last test expects a missing session or a JSON null
 * body to be refused with its exact 400 message.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// Device profiles and fault profiles.
    /// </summary>
    [TestClass]
    public class ProfilesTests
    {
        [TestMethod]
        public void DeviceProfiles_AreListedReadAndStarted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DeviceProfile"), "GET /api/DeviceProfile", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DeviceProfile/P1"), "GET /api/DeviceProfile/id", "P1");
            // The last path segment names the type for a new profile and is expected in the reply.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DeviceProfile/New/Devio"), "GET /api/DeviceProfile/New/profiletype", "Devio");
        }

        [TestMethod]
        public void DeviceProfile_IsCreatedUpdatedAndDeleted()
        {
            // Each setting pairs a type name and element number with a value, but since the POST
            // answers with an empty body, none of these inputs is checked.
            var profile = new { DeviceProfile = new { Name = "Lobby", ProfileType = "Devio", Settings = new[] { new { TypeName = "Gain", ElementNumber = 2, Value = 6 } } } };
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Post, "api/DeviceProfile", profile));
            var updated = new { DeviceProfile = new { Id = "P1", Name = "Lobby 2", ProfileType = "Devio" } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceProfile", updated), "PUT /api/DeviceProfile", "P1", "Lobby 2");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/DeviceProfile/P1"), "DELETE /api/DeviceProfile/id", "P1");
        }

        [TestMethod]
        public void DeviceProfile_IsAppliedToDevices()
        {
            var credentials = new { Credentials = new { UserName = "tech", Password = "secret" } };
            // Profile id and serial number come from the route and credentials from the body; of
            // the credentials, only the user name is checked.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceProfile/ApplyDeviceProfile/P1/SN9", credentials), "PUT /api/DeviceProfile/ApplyDeviceProfile/id/serialNumber", "P1", "SN9", "tech");
            // Applying a profile to devices takes no body, only the profile id in the route.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceProfile/ApplyProfileToDevices/P1"), "PUT /api/DeviceProfile/ApplyProfileToDevices/id", "P1");
        }

        [TestMethod]
        public void DeviceProfile_AssignmentsAreReadSetAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DeviceProfile/Assignments/P1"), "GET /api/DeviceProfile/Assignments/id", "P1");
            // Assignment names the profile in the body, unlike the read and delete calls beside
            // it, which take it from the route.
            var assignment = new { ProfileId = "P1", Devices = new[] { new { SerialNumber = "SN9", UserName = "tech" } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceProfile/Assignments", assignment), "PUT /api/DeviceProfile/Assignments", "P1", "SN9", "tech");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/DeviceProfile/Assignments/P1"), "DELETE /api/DeviceProfile/Assignments/id", "P1");
        }

        [TestMethod]
        public void MonitoredDevices_AreReadAndSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DeviceProfile/SetMonitorDevices"), "GET /api/DeviceProfile/GetMonitorDevices", SessionId);
            // The route value true is expected in the reply as the quoted string "true" under
            // monitorDevices, not as a JSON boolean.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceProfile/SetMonitorDevices/true"), "PUT /api/DeviceProfile/SetMonitorDevices", "\"monitorDevices\":\"true\"");
        }

        [TestMethod]
        public void FaultProfiles_AreReadUpdatedClonedAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/FaultProfile/GetFaultProfile/F12"), "GET /api/FaultProfile/faultKey", "F12");
            var profile = new { FaultKeys = new[] { "F12" }, Description = "Amp offline", Emails = new[] { "ops@example.com" } };
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Put, "api/FaultProfile", profile));
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Put, "api/FaultProfile/CloneFaultProfile", new { FaultKey = "F12", FaultKeys = new[] { "F13", "F14" } }));
            // ApplyToAllFaults is false, so only the listed key F13 is named for deletion.
            Assert.AreEqual((HttpStatusCode.OK, ""), Send(HttpMethod.Put, "api/FaultProfile/DeleteFaultProfiles", new { ApplyToAllFaults = false, FaultKeys = new[] { "F13" } }));
        }

        [TestMethod]
        public void Faults_AreListedAndReset()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/FaultProfile/GetFaults"), "GET /api/FaultProfile/GetFaults", SessionId);
            // Reset is a DELETE with no body, so the reply need only carry the session id.
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/FaultProfile/ResetFaults"), "DELETE /api/FaultProfile/ResetFaults", SessionId);
        }

        [TestMethod]
        public void ProfileRoutes_RefuseWhatTheyCheck()
        {
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/DeviceProfile", session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/FaultProfile/GetFaults", session: false));
            // A JSON null body must be refused with the generic message on each of these three
            // routes.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Post, "api/DeviceProfile", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/DeviceProfile/Assignments", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/FaultProfile/CloneFaultProfile", "null"));
        }
    }
}
