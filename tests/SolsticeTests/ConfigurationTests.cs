/*
 * Tests the VoIP, 802.1X, Tesira configuration, layout, preset and Tesira security routes over
 * HTTP through RestApiHarness. AssertManagerWasSent checks the command text and the values that
 * must appear in the reply, which carries the message the manager was sent. Where an item's
 * position matters, the expected text names it, as with "Item4":true, and SentValue reads single
 * items back out. Several routes take uploads, so the tests also check where uploaded files are
 * stored and whether they remain. The last test pins the exact status and wording of each refusal.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// VoIP, 802.1X, configuration, layouts, presets and security.
    /// </summary>
    [TestClass]
    public class ConfigurationTests
    {
        /// <summary>
        /// The body most of these routes expect: credentials wrapped in a Credentials property.
        /// Every call sends the same pair, so a check may look for either the user name or the
        /// password.
        /// </summary>
        private static readonly object Credentials = new { Credentials = new { UserName = "tech", Password = "secret" } };

        /// <summary>
        /// The manager was sent the message as a JSON text; this reads one of its values.
        /// </summary>
        private static string SentValue((HttpStatusCode Status, string Body) reply, string name)
        {
            // Parse throws on a body that is not JSON, such as a refusal text, so this is only
            // called on a reply that reached the manager. A missing name gives null rather than an
            // error.
            return JObject.Parse(reply.Body).Value<string>(name);
        }

        /// <summary>
        /// The capability and configuration reads are POSTs carrying credentials. The update wraps
        /// its lines in VoIPConfigurationUpdateData, and the check finds a line's proxy address and
        /// SIP user in the message.
        /// </summary>
        [TestMethod]
        public void DeviceVoIP_CapabilityAndConfigurationAreReadAndSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/DeviceVoIP/Capability/SN1", Credentials), "POST /api/DeviceVoIP/Capability/{id}", "SN1", "tech");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/DeviceVoIP/Configuration/SN1", Credentials), "POST /api/DeviceVoIP/Configuration/{id}", "SN1", "secret");
            var update = new { VoIPConfigurationUpdateData = new { UserName = "tech", LineProtocols = new[] { new { Line = 1, ProxyAddress = "sip.example.com", SipUserName = "room12" } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/DeviceVoIP/Configuration/SN1", update), "PUT /api/DeviceVoIP/Configuration/{id}", "SN1", "sip.example.com", "room12");
        }

        /// <summary>
        /// The extended VoIP reads are GETs that still send a JSON body with credentials, and the
        /// update wraps its settings in Data.
        /// </summary>
        [TestMethod]
        public void DevicesExtendedVoIP_CapabilityAndConfigurationAreReadAndSet()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Extended/VoIP/Capability/SN2", Credentials), "GET /api/Devices/Extended/VoIP/Capability/{id}", "SN2", "tech");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Extended/VoIP/Configuration/SN2", Credentials), "GET /api/Devices/Extended/VoIP/Configuration/{id}", "SN2", "secret");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Devices/Extended/VoIP/Configuration/SN2", new { Data = new { Lines = 2, Codec = "G.722" } }), "PUT /api/Devices/Extended/VoIP/Configuration/{id}", "SN2", "G.722");
        }

        [TestMethod]
        public void Device8021X_CapabilityAndConfigurationAreRead()
        {
            // Both the user name and the password must reach the message for each 802.1X read.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Device8021X/Capability/SN3", Credentials), "POST /api/Device8021X/Capability/{id}", "SN3", "tech", "secret");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Device8021X/Configuration/SN3", Credentials), "POST /api/Device8021X/Configuration/{id}", "SN3", "tech", "secret");
        }

        /// <summary>
        /// The upload is saved to a file whose path goes out as Item3, with the IsRootCertificate
        /// form field as the bool Item4.
        /// </summary>
        [TestMethod]
        public void Device8021X_CertificateInformationIsReadFromTheUpload()
        {
            var reply = SendForm(HttpMethod.Post, "api/Device8021X/CertificateInformation", "certificate", "root.pem", "-----BEGIN CERTIFICATE-----", ("IsRootCertificate", "true"));
            AssertManagerWasSent(reply, "POST /api/Device8021X/CertificateInformation", "\"Item4\":true");
            var certificatePath = SentValue(reply, "Item3");
            // Reading the file after the reply shows it is still on disk with the uploaded text,
            // so the test removes it itself.
            Assert.AreEqual("-----BEGIN CERTIFICATE-----", File.ReadAllText(certificatePath));
            File.Delete(certificatePath);
        }

        /// <summary>
        /// The interfaces arrive as JSON form fields Interface0 and Interface1, and the
        /// Control_RootCertificate file belongs to the Control interface.
        /// </summary>
        [TestMethod]
        public void Device8021X_ConfigurationIsSetFromTheForm()
        {
            var reply = SendForm(HttpMethod.Put, "api/Device8021X/Configuration/SN3", "Control_RootCertificate", "root.pem", "ROOT",
                ("UserName", "tech"), ("Password", "secret"),
                ("Interface0", "{\"Interface\":\"Control\",\"Method\":\"PEAP\",\"UserName\":\"dot1x-user\"}"),
                ("Interface1", "{\"Interface\":\"VoIP\",\"Method\":\"TLS\"}"));
            AssertManagerWasSent(reply, "PUT /api/Device8021X/Configuration/{id}");
            // Item3 is the whole device configuration as JSON text, so it is parsed a second time;
            // the form's UserName comes out as Username.
            var sent = JObject.Parse(SentValue(reply, "Item3"));
            Assert.AreEqual("SN3", sent.Value<string>("Device"));
            Assert.AreEqual("tech", sent.Value<string>("Username"));
            // Exactly one interface, the Control one, reaches the model. Its UserName is sent as
            // Identity and its certificate as Base64, which decodes back to the uploaded text.
            var control = (JObject)sent["Interfaces"].Single();
            Assert.AreEqual("dot1x-user", control.Value<string>("Identity"));
            Assert.AreEqual("ROOT", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(control.Value<string>("RootCertificate"))));
        }

        /// <summary>
        /// ClearConfiguration in the URL sends the Clear command, with the
        /// forceClearIfMissingServers query value as the bool Item4. Validate and QueryStatus need
        /// no body.
        /// </summary>
        [TestMethod]
        public void TesiraConfiguration_IsClearedValidatedGatheredConfiguredAndQueried()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Tesira/Configuration/ClearConfiguration/SN4?forceClearIfMissingServers=true", Credentials), "POST /api/Devices/Tesira/Configuration/Clear/{id}", "SN4", "\"Item4\":true", "tech");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Tesira/Configuration/Validate/SN4"), "POST /api/Devices/Tesira/Configuration/Validate/{id}", "SN4");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Tesira/Configuration/GatherInfo/SN4", Credentials), "POST /api/Devices/Tesira/Configuration/GatherInfo/{id}", "SN4", "secret");
            var options = new { ConfigurationOptions = new { SystemDescription = "Hall A", SystemId = "S9", PartitionActions = new[] { new { PartitionId = "P1", UpdatePartition = true } } } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Devices/Tesira/Configuration/Configure/SN4", options), "POST /api/Devices/Tesira/Configuration/Configure/{id}", "SN4", "Hall A", "S9", "P1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Tesira/Configuration/QueryStatus/SN4"), "GET /api/Devices/Tesira/Configuration/QueryStatus/{id}", "SN4");
        }

        [TestMethod]
        public void Layouts_AreListedReadAndRemoved()
        {
            // A route without an id is checked for the session id, the one request value it
            // carries.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Tesira/Layout/List"), "GET /api/Devices/Tesira/Layout/List", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Tesira/Layout/Info/LY1"), "GET /api/Devices/Tesira/Layout/Info/{id}", "LY1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Tesira/Layout/File/LY1"), "GET /api/Devices/Tesira/Layout/File/{id}", "LY1");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Devices/Tesira/Layout/File/LY1"), "DELETE /api/Devices/Tesira/Layout/File/{id}", "LY1");
        }

        /// <summary>
        /// SendForm carries a single file, so this request with a layout and a CDI file is built by
        /// hand, with the session in the SessionId header.
        /// </summary>
        [TestMethod]
        public void Layout_IsImportedWithItsMatchingCdiFile()
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent("true"), "Overwrite" },
                { new ByteArrayContent("layout"u8.ToArray()), "layoutFile", "Room1.TMF" },
                { new ByteArrayContent("cdi"u8.ToArray()), "cdiFile", "room1.cdi" }
            };
            var request = new HttpRequestMessage(HttpMethod.Post, "api/Devices/Tesira/Layout/Import") { Content = form };
            request.Headers.Add("SessionId", SessionId);
            var response = Client.Send(request);
            var reply = (response.StatusCode, response.Content.ReadAsStringAsync().Result);
            // The import path has no id, yet the expected command is the one with {id}. The file
            // names and the Overwrite field go as text.
            AssertManagerWasSent(reply, "POST /api/Devices/Tesira/Layout/Import/{id}", "Room1.TMF", "room1.cdi", "\"Overwrite\":\"true\"");
            // The message holds the temp folder paths the uploads were saved under, and once the
            // reply is back neither file is left.
            foreach (var sentPath in new[] { SentValue(reply, "Filepath"), SentValue(reply, "CdiFilepath") })
            {
                StringAssert.StartsWith(sentPath, Path.GetTempPath());
                Assert.IsFalse(File.Exists(sentPath), "the uploads are removed once the manager has answered");
            }
        }

        [TestMethod]
        public void Presets_AreListedAndRecalled()
        {
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Presets/List/S1", Credentials), "POST /api/Presets/List/{id}", "S1", "tech");
            // Recall sends the system id, the preset id and the credentials wrapped in PresetInfo.
            var recall = new { PresetInfo = new { SystemId = "S1", PresetId = "1001", Credentials = new { UserName = "tech", Password = "secret" } } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Presets/Recall", recall), "POST /api/Presets/Recall", "S1", "1001", "secret");
        }

        [TestMethod]
        public void TesiraSecurity_SystemsAndDevicesAreSecuredAndReleased()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Tesira/System/Security/Secure/IsControlled/S1"), "GET /api/Tesira/System/Security/Secure/IsControlled/{id}", "S1");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Tesira/System/Security/Secure/S1"), "POST /api/Tesira/System/Security/Secure/{id}", "S1");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Tesira/System/Security/Release/S1"), "POST /api/Tesira/System/Security/Release/{id}", "S1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Tesira/System/Security/ControlledDevices"), "GET /api/Tesira/System/Security/ControlledDevices", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Tesira/Devices/Security/Secure/SN5"), "POST /api/Tesira/Devices/Security/Secure/{id}", "SN5");
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Tesira/Devices/Security/Release/SN5"), "POST /api/Tesira/Devices/Security/Release/{id}", "SN5");
        }

        /// <summary>
        /// Each refusal is compared on status and exact text, case included: the session refusal
        /// reads forgot on one route and Forgot on another. A null body, an empty object, JSON
        /// where a form is expected, a form with no file and a .zip layout are each refused.
        /// </summary>
        [TestMethod]
        public void ConfigurationRoutes_RefuseWhatTheyCheck()
        {
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Post, "api/DeviceVoIP/Capability/SN1", Credentials, session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "Forgot session cookie"), Send(HttpMethod.Get, "api/Tesira/System/Security/ControlledDevices", session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), Send(HttpMethod.Post, "api/Device8021X/Capability/SN3", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "No Tesira credentials provided"), Send(HttpMethod.Post, "api/Devices/Tesira/Configuration/GatherInfo/SN4", new { }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), Send(HttpMethod.Post, "api/Presets/List/S1", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/DeviceVoIP/Configuration/SN1", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot certificate file"), SendForm(HttpMethod.Post, "api/Device8021X/CertificateInformation", null, null, null, ("IsRootCertificate", "true")));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/Device8021X/Configuration/SN3", new { UserName = "tech" }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot layout file"), SendForm(HttpMethod.Post, "api/Devices/Tesira/Layout/Import", null, null, null, ("Overwrite", "false")));
            // Room1.TMF in upper case passes in the import test, while a .zip name is refused
            // here.
            Assert.AreEqual((HttpStatusCode.BadRequest, "the layout is not a Tesira tmf file"), SendForm(HttpMethod.Post, "api/Devices/Tesira/Layout/Import", "layoutFile", "Room1.zip", "layout"));
        }
    }
}
