/*
 * Tests the device and system routes end to end. Each test sends an HTTP request through
 * RestApiHarness and uses AssertManagerWasSent to assert the command text and the values that must
 * appear in what reached the manager. Refusals are asserted by their exact status and text
 * instead. A check lists strings the message must hold, so it pins which body fields get forwarded
 * but not their item positions. The command texts are the controller's own and need not match the
 * request path or verb, so changing one in the controller means changing it here.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// Devices and systems.
    /// </summary>
    [TestClass]
    public class DevicesTests
    {
        /// <summary>
        /// Credentials wrapped in a Credentials property, the body most routes here expect; a check
        /// may look for either the user name or the password.
        /// </summary>
        private static readonly object Credentials = new { Credentials = new { UserName = "tech", Password = "secret" } };

        /// <summary>
        /// List routes carry no id, so each is checked for the session id alone.
        /// </summary>
        [TestMethod]
        public void DevicesAndSystems_AreListed()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices"), "GET /api/Devices", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Extended"), "GET /api/Devices/Extended", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/DevicesRefresh"), "GET /api/DevicesRefresh", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Systems"), "GET /api/Systems", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Systems/Extended"), "GET /api/Systems/Extended", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/ControlledDevices"), "GET /api/Devices/ControlledDevices", SessionId);
        }

        /// <summary>
        /// Extended device info takes the user name and password at the top level, not wrapped. The
        /// Atom, Dynasound and QtPro reads send a command without {id} even though the serial still
        /// travels. api/Systems/S1 sends the singular System command.
        /// </summary>
        [TestMethod]
        public void DeviceAndSystem_InformationIsRead()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/SN1"), "GET /api/Devices/{id}", "SN1");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Extended/SN2", new { UserName = "tech", Password = "secret" }), "POST /api/Devices/Extended/{id}", "SN2", "tech");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Devio/SN3"), "GET /api/Devices/Devio/{id}", "SN3");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Atom/SN4"), "GET /api/Devices/Atom", "SN4");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Dynasound/SN5"), "GET /api/Devices/Dynasound", "SN5");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/QtPro/SN6"), "GET /api/Devices/QtPro", "SN6");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/IsControlled/SN7"), "GET /api/Devices/IsControlled/{id}", "SN7");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Systems/S1"), "GET /api/System/{id}", "S1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Systems/Extended/S2"), "GET /api/Systems/Extended/{id}", "S2");
        }

        /// <summary>
        /// Only the plain reboot takes credentials; the Devio reboot and auto setup send just the
        /// id.
        /// </summary>
        [TestMethod]
        public void Devices_AreRebootedAndSetUp()
        {
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/SN1/Reboot", Credentials), "PUT /api/Devices/{id}/Reboot", "SN1", "tech");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Devio/SN3/Reboot"), "PUT /api/Devices/Devio/{id}/Reboot", "SN3");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Devio/SN3/AutoSetup"), "PUT /api/Devices/Devio/{id}/AutoSetup", "SN3");
        }

        [TestMethod]
        public void DeviceLogs_AreRead()
        {
            // Log and UserLog take the same credentials; one check finds the password, the other
            // the user name.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/SN1/Log", Credentials), "POST /api/Devices/{id}/Log", "SN1", "secret");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/SN1/UserLog", Credentials), "POST /api/Devices/{id}/UserLog", "SN1", "tech");
        }

        /// <summary>
        /// There are three body shapes: Protect with Credentials for the POST routes,
        /// Password.NewAdminPassword to protect, and Password.ExistingAdminPassword to unprotect.
        /// Secure true is expected as true but Secure false as False, and each is matched as
        /// written.
        /// </summary>
        [TestMethod]
        public void DevicesAndSystems_AreProtectedAndSecured()
        {
            var protect = new { Protect = true, Credentials = new { UserName = "admin", Password = "n3w" } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/protect/SN1", protect), "POST api/Devices/Protect/{id}", "SN1", "n3w");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/SN1/protect", new { Password = new { NewAdminPassword = "n3w" } }), "PUT /api/Devices/{id}/protect", "SN1", "n3w");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/SN1/unprotect", new { Password = new { ExistingAdminPassword = "old" } }), "PUT /api/Devices/{id}/unprotect", "SN1", "old");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Secure/SN1", new { Secure = true }), "POST api/Devices/Secure/{id}", "SN1", "true");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Systems/S1/protect", new { Password = new { NewAdminPassword = "n3w" } }), "PUT /api/Systems/{id}/protect", "S1", "n3w");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Systems/S1/unprotect", new { Password = new { ExistingAdminPassword = "old" } }), "PUT /api/Systems/{id}/unprotect", "S1", "old");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Systems/Protect/S1", protect), "POST /api/Systems/Protect/{id}", "S1", "n3w");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Systems/Secure/S1", new { Secure = false }), "POST /api/Systems/Secure/{id}", "S1", "False");
        }

        [TestMethod]
        public void Devices_AreForgotten()
        {
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/SN1/Forget"), "PUT /api/Devices/{id}/Forget", "SN1");
            // Forgetting all known devices has no id, so it is checked for the session id.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/ForgetKnownDevices"), "PUT /api/Devices/ForgetKnownDevices", SessionId);
        }

        /// <summary>
        /// Locate is a POST with its flag and level in the query string. The flag reaches the
        /// message as the JSON bool Locate, and the expected command is the PUT one.
        /// </summary>
        [TestMethod]
        public void Devices_AreLocated()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/SN1/Locate?locate=true", Credentials), "PUT /api/Devices/{id}/Locate", "SN1", "\"Locate\":true", "tech");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/SN1/LocateLevel?locateLevel=0.5", Credentials), "PUT /api/Devices/{id}/LocateLevel", "SN1", "0.5", "secret");
        }

        /// <summary>
        /// The Devio settings body uses lower-case deviceName. The extended settings send the
        /// device type and a Properties object, checked by its Volume key.
        /// </summary>
        [TestMethod]
        public void DevioAndExtendedSettings_AreSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Devio/SN3/Settings", new { deviceName = "Room 12" }), "PUT /api/Devices/Devio/{id}/Settings", "SN3", "Room 12");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Extended/SN8", new { DeviceType = "QtPro", Properties = new { Volume = 7 } }), "PUT /api/Devices/Extended/{id}", "SN8", "QtPro", "Volume");
        }

        /// <summary>
        /// Atom routes name the device by SerialNumber inside the body, wrapped in Credentials or
        /// Info, rather than in the path.
        /// </summary>
        [TestMethod]
        public void AtomSettings_AreSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Atom/Credentials", new { Credentials = new { SerialNumber = "A1", UserName = "tech", Password = "secret" } }), "POST /api/Devices/Atom/Credentials", "A1", "tech");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Atom/Settings", new { Info = new { SerialNumber = "A1", DeviceName = "Desk", EventPin = new { Moderator = true } } }), "POST /api/Devices/Atom/Settings", "A1", "Desk");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Atom/Name", new { Info = new { SerialNumber = "A1", Name = "Podium" } }), "POST /api/Devices/Atom/Name", "A1", "Podium");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Atom/Test", new { Info = new { SerialNumber = "A1", Tone = "pink", Seconds = 3 } }), "PUT /api/Devices/Atom/Test", "A1", "pink");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Atom/Audio", new { Info = new { SerialNumber = "A1", CardNumber = "2", Controls = new[] { new { NumId = "9", Values = new[] { "on" } } } } }), "PUT /api/Devices/Atom/Audio", "A1", "NumId");
        }

        /// <summary>
        /// Only the property names are checked, not their values.
        /// </summary>
        [TestMethod]
        public void DynasoundAndQtProSettings_AreSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Dynasound/SN5/ReportWhenMissing", new { Value = true }), "PUT /api/Devices/Dynasound/{id}/ReportWhenMissing", "SN5", "Value");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/QtPro/SN6/ClearErrors", new { ErrorsCleared = true }), "PUT /api/Devices/QtPro/{id}/ClearErrors", "SN6", "ErrorsCleared");
        }

        /// <summary>
        /// The body has the shape of DeviceDescriptionModel, and the description, user name and
        /// password must all appear in the message.
        /// </summary>
        [TestMethod]
        public void DeviceDescription_IsSet()
        {
            var reply = Send(HttpMethod.Put, "api/DeviceDescription/SN1", new { Description = "Rack 3, top", UserName = "tech", Password = "secret" });
            AssertManagerWasSent(reply, "PUT /api/DeviceDescription/{id}", "SN1", "Rack 3, top", "tech", "secret");
        }

        /// <summary>
        /// The settings are wrapped in DeviceNetworkSettings with the network information nested;
        /// its host name and interface address must reach the message along with the user name.
        /// </summary>
        [TestMethod]
        public void DeviceNetworkSettings_AreSet()
        {
            var settings = new { DeviceNetworkSettings = new { UserName = "tech", Password = "secret", NetworkInformation = new { Hostname = "amp-3", InterfaceConfigurations = new[] { new { Interface = "Control", IpAddress = "10.0.0.9" } } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceNetworkSettings/SN1", settings), "PUT /api/DeviceNetworkSettings/id", "SN1", "tech", "amp-3", "10.0.0.9");
        }

        /// <summary>
        /// Launch takes the device id and parameters, while status takes bare credentials. Report
        /// create and fetch share a body holding the report type and wrapped credentials.
        /// </summary>
        [TestMethod]
        public void Launch_IsRequestedFollowedAndReported()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Launch/SN1", new { DeviceId = "SN1", Parameters = new { Page = "audio" } }), "POST /api/Devices/Launch/{id}", "SN1", "audio");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Launch/Status/SN1", new { UserName = "tech", Password = "secret" }), "POST /api/Devices/Launch/Status/{id}", "SN1", "tech");
            var report = new { ReportType = "Summary", Credentials = new { UserName = "tech", Password = "secret" } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Launch/Report/Create/SN1", report), "POST /api/Devices/Launch/Report/Create/{id}", "SN1", "Summary");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Launch/Report/Fetch/SN1", report), "POST /api/Devices/Launch/Report/Fetch/{id}", "SN1", "Summary");
        }

        /// <summary>
        /// Each line of the CSV must appear in the message, with the device type from the query
        /// string; the upper-case .CSV extension is accepted.
        /// </summary>
        [TestMethod]
        public void IPHostUpload_SendsTheLinesOfTheFile()
        {
            var reply = SendForm(HttpMethod.Post, "api/IPHostUpload/ValidateCSV?deviceType=Devio", "uploadFile", "hosts.CSV", "10.0.0.1,amp-1\n10.0.0.2,amp-2\n");
            AssertManagerWasSent(reply, "POST /api/IPHostUpload/ValidateCSV", "Devio", "10.0.0.1,amp-1", "10.0.0.2,amp-2");
        }

        /// <summary>
        /// Missing sessions are refused with the same text on list and id routes. Missing
        /// passwords, credentials, description, launch data or file, and a non-CSV file, each get
        /// their own exact text.
        /// </summary>
        [TestMethod]
        public void DeviceRoutes_RefuseWhatTheyCheck()
        {
            foreach (var route in new[] { "api/Devices", "api/Devices/SN1", "api/DevicesRefresh", "api/Systems/Extended" })
            {
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, route, session: false), route);
            }
            Assert.AreEqual((HttpStatusCode.BadRequest, "Could not process Protect Device request: no password provided."), Send(HttpMethod.Post, "api/Devices/protect/SN1", new { Protect = true }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "Could not process Protect Device request: no admin password provided."), Send(HttpMethod.Put, "api/Devices/SN1/protect", new { }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), Send(HttpMethod.Post, "api/Devices/SN1/Log", "null"));
            // A null body on Systems/Protect is refused as missing information, not with the
            // device route's password wording.
            Assert.AreEqual((HttpStatusCode.BadRequest, "missing information"), Send(HttpMethod.Post, "api/Systems/Protect/S1", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot description information"), Send(HttpMethod.Put, "api/DeviceDescription/SN1", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "Launch Request Invalid"), Send(HttpMethod.Post, "api/Devices/Launch/SN1", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot .csv file"), SendForm(HttpMethod.Post, "api/IPHostUpload/ValidateCSV", null, null, null, ("deviceType", "Devio")));
            Assert.AreEqual((HttpStatusCode.BadRequest, "the file is not a .csv file"), SendForm(HttpMethod.Post, "api/IPHostUpload/ValidateCSV", "uploadFile", "hosts.txt", "10.0.0.1"));
        }
    }
}
