/*
 * Checks the settings routes through the shared REST harness. Each setting is read with GET and
 * written with PUT, and the reply is matched against the command and fragments from the written
 * body. The gateway certificate route instead takes a multipart form; the test reads back the file
 * that the route saved to a temporary path and then deletes it.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    [TestClass]
    public class SettingsTests
    {
        /// <summary>
        /// Reads a setting, then writes it and checks that the manager was sent the input.
        /// </summary>
        private static void ReadAndWrite(string route, object body, params string[] expected)
        {
            // The GET check expects the session id as its only fragment.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Settings/" + route), "GET /api/Settings/" + route, SessionId);
            // The PUT command goes first, followed by the caller's fragments, in the single array
            // the assert takes.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Settings/" + route, body), new[] { "PUT /api/Settings/" + route }.Concat(expected).ToArray());
        }

        [TestMethod]
        public void Updates_AreReadAndWritten()
        {
            // The literal "AutomaticallyCheckForUpdates\\\":false" yields
            // AutomaticallyCheckForUpdates\":false, with a backslash before the quote. That
            // matches JSON text that was itself escaped into a string inside the reply.
            ReadAndWrite("Updates", new { Settings = new { AutomaticallyCheckForUpdates = false, Hour = 4, Minute = 30 } }, "AutomaticallyCheckForUpdates\\\":false", "Minute\\\":30");
        }

        [TestMethod]
        public void TimeZone_IsReadWrittenAndListed()
        {
            ReadAndWrite("TimeZone", new { TimeZoneSettings = new { UseLocalTimeZone = false, TimeZoneID = "Pacific Standard Time" } }, "UseLocalTimeZone\\\":false", "Pacific Standard Time");
            // The time zone list is checked by its command only.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Settings/TimeZones"), "GET /api/Settings/TimeZones");
        }

        [TestMethod]
        public void Notifications_AreReadAndWritten()
        {
            ReadAndWrite("Notifications", new { NotificationsSettings = new { ExpiryIntervalDays = 30 } }, "ExpiryIntervalDays\\\":30");
        }

        [TestMethod]
        public void NetworkOptions_AreReadAndWritten()
        {
            var options = new { NetworkOptions = new { NetworkInterfaces = new[] { new { Id = "eth0", IpAddress = "10.1.2.3", Enabled = true } }, DevioNetworkOptions = new { DiscoveryOptions = new { IPAddresses = new[] { "10.1.2.40" } } } } };
            // The fragments come from two levels: the interface id, and an address under the
            // discovery options.
            ReadAndWrite("Network", options, "eth0", "10.1.2.40");
        }

        [TestMethod]
        public void GatewayCloud_IsReadAndWritten()
        {
            ReadAndWrite("GatewayCloud", new { Settings = new { Enabled = true, CheckInterval = 45 } }, "Enabled\\\":true", "CheckInterval\\\":45");
        }

        [TestMethod]
        public void GatewayIIS_IsReadAndWrittenWithItsCertificate()
        {
            // Unlike the routes that go through ReadAndWrite, only the command is checked here.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Settings/GatewayIIS"), "GET /api/Settings/GatewayIIS");
            // Sends a multipart form with a file field named certificate that has the given name
            // and text, plus Hostname, UseSSL and Password fields.
            var reply = SendForm(HttpMethod.Put, "api/Settings/GatewayIIS", "certificate", "gateway.pfx", "certificate bytes", ("Hostname", "gw.example.com"), ("UseSSL", "true"), ("Password", "pfxpass"));
            AssertManagerWasSent(reply, "PUT /api/Settings/GatewayIIS", "gw.example.com", "pfxpass");
            // gatewaySettings is itself a JSON string, so it is parsed a second time to reach
            // TempCertificatePath.
            var sent = JObject.Parse(JObject.Parse(reply.Body).Value<string>("gatewaySettings"));
            Assert.AreEqual("certificate bytes", File.ReadAllText(sent.Value<string>("TempCertificatePath")));
            // The saved certificate is still on disk after the reply, so the test deletes it.
            File.Delete(sent.Value<string>("TempCertificatePath"));
        }

        [TestMethod]
        public void Smtp_IsReadAndWritten()
        {
            ReadAndWrite("SMTP", new { Settings = new { Server = "smtp.example.com", Port = 587, FromAddress = "alerts@example.com" } }, "smtp.example.com", "587", "alerts@example.com");
        }

        [TestMethod]
        public void AlertEmail_IsReadAndWrittenInBothForms()
        {
            ReadAndWrite("AlertEmail", new { Settings = new { Enabled = true, Emails = new[] { "ops@example.com" } } }, "ops@example.com", "Enabled\\\":true");
            var extended = Send(HttpMethod.Put, "api/Settings/AlertEmailExtended", new { Settings = new { AlertFrequency = "Batched", Emails = new[] { "noc@example.com" } } });
            // The extended route reaches the manager under the plain AlertEmail command, with
            // AlertFrequency in the body.
            AssertManagerWasSent(extended, "PUT /api/Settings/AlertEmail", "Batched", "noc@example.com");
        }

        [TestMethod]
        public void AlertSms_IsReadAndWrittenInBothForms()
        {
            var destinations = new[] { new { GatewayId = "gw1", PhoneNumber = "5551234567" } };
            ReadAndWrite("AlertSMS", new { Settings = new { Enabled = true, SMSDestinations = destinations } }, "gw1", "5551234567");
            var extended = Send(HttpMethod.Put, "api/Settings/AlertSMSExtended", new { Settings = new { AlertFrequency = "Daily", SMSDestinations = destinations } });
            // Likewise sent as AlertSMS, carrying the frequency and the destinations.
            AssertManagerWasSent(extended, "PUT /api/Settings/AlertSMS", "Daily", "5551234567");
        }

        [TestMethod]
        public void SmsGateways_AreReadAndWritten()
        {
            ReadAndWrite("SMSGateways", new { Gateways = new[] { new { Id = "gw1", ProviderDescription = "Carrier", ProviderGateway = "sms.carrier.example" } } }, "sms.carrier.example", "Carrier");
        }

        [TestMethod]
        public void SettingsRoutes_RefuseWhatTheyCheck()
        {
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/Settings/Updates", session: false));
            // Literal null bodies name the missing part for each route: settings here, and network
            // options for Network.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot settings"), Send(HttpMethod.Put, "api/Settings/SMTP", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot network options"), Send(HttpMethod.Put, "api/Settings/Network", "null"));
            // A JSON body instead of a form gives "forgot data".
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/Settings/GatewayIIS", new { Hostname = "gw" }));
            // A form with no file gives "forgot certificate file".
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot certificate file"), SendForm(HttpMethod.Put, "api/Settings/GatewayIIS", null, null, null, ("UseSSL", "true")));
            // A UseSSL value of "yes" yields 500 rather than 400, so only the status is compared.
            Assert.AreEqual(HttpStatusCode.InternalServerError, SendForm(HttpMethod.Put, "api/Settings/GatewayIIS", null, null, null, ("UseSSL", "yes")).Status);
        }
    }
}
