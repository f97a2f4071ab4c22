/*
 * Drives the scheduler routes through the shared REST harness. Each call goes through Send, and
 * its reply goes to AssertManagerWasSent with the expected command first and then fragments taken
 * from the request body, so each test shows which posted fields must come back in the reply. Most
 * calls carry the harness session; the last test passes session: false or a bad body to get the
 * 400 answers.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    [TestClass]
    public class SchedulerTests
    {
        /// <summary>
        /// Shared body for the enable, disable and delete calls. Both ids are expected back as
        /// fragments, so each bulk route must pass the whole list, not only the first id.
        /// </summary>
        private static readonly object Events = new { EventIds = new[] { "E1", "E2" } };

        /// <summary>
        /// Shared recurrence for the preset and reboot events. The day name Monday is checked in
        /// their replies, which shows that the nested recurrence travels with the event.
        /// </summary>
        private static readonly object Weekly = new { Weekly = new { Interval = 1, Days = new[] { "Monday" } } };

        [TestMethod]
        public void Events_AreListed()
        {
            // Listing routes carry no body, so the session id is the only fragment checked beyond
            // the command.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Scheduler"), "GET /api/Scheduler", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Scheduler/Extended"), "GET /api/Scheduler/Extended", SessionId);
            // The expected command ends in a slash though the route does not. Matching is on the
            // command text as given here, so this string must keep the slash.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Scheduler/Actions"), "GET /api/Scheduler/Actions/", SessionId);
        }

        [TestMethod]
        public void Event_IsRead()
        {
            // The command names a literal id segment, and the event id is checked as a separate
            // fragment, so the id travels as data rather than inside the command path.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Scheduler/E1"), "GET /api/Scheduler/id", "E1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Scheduler/Extended/E1"), "GET /api/Scheduler/Extended/id", "E1");
        }

        [TestMethod]
        public void Events_AreEnabledDisabledAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Scheduler/Enable", Events), "PUT /api/Scheduler/Enable", "E1", "E2");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Scheduler/Disable", Events), "PUT /api/Scheduler/Disable", "E1", "E2");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Scheduler", Events), "DELETE /api/Scheduler", "E1", "E2");
        }

        [TestMethod]
        public void TesiraPresetEvent_IsCreated()
        {
            var preset = new { EventInfo = new { Name = "Morning", StartDateTime = "2026-12-14T08:00:00", TimeZone = "UTC", SystemId = "S1", PresetId = "1001", Recurrence = Weekly } };
            // Checks the name, start time, preset id and recurrence day. The time zone and system
            // id are sent but not asserted.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Tesira/Preset", preset), "POST /api/Scheduler/Tesira/Preset", "Morning", "2026-12-14T08:00:00", "1001", "Monday");
        }

        [TestMethod]
        public void TesiraRebootEvent_IsCreated()
        {
            var reboot = new { EventInfo = new { Name = "Nightly reboot", StartDateTime = "2026-12-14T02:00:00", TimeZone = "UTC", Devices = new[] { new { DeviceSerialNumber = "T1", UserName = "tech", Password = "secret" } }, Recurrence = Weekly } };
            // The credentials on each device entry must pass through, as the serial number and
            // user name fragments show.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Tesira/Reboot", reboot), "POST /api/Scheduler/Tesira/Reboot", "Nightly reboot", "T1", "tech", "Monday");
        }

        [TestMethod]
        public void TesiraFirmwareEvent_IsCreated()
        {
            var firmware = new { EventInfo = new { Name = "Upgrade", StartDateTime = "2026-12-20T01:00:00", TimeZone = "UTC", FirmwareVersion = "4.2.0", Devices = new[] { new { DeviceSerialNumber = "T1" } } } };
            // A firmware event carries no recurrence; the version and the device serial are the
            // fragments that must arrive.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Tesira/Firmware", firmware), "POST /api/Scheduler/Tesira/Firmware", "Upgrade", "4.2.0", "T1");
        }

        [TestMethod]
        public void DevioAutoSetupAndRebootEvents_AreCreated()
        {
            var devices = new { EventInfo = new { Name = "Devio nightly", StartDateTime = "2026-12-14T03:00:00", TimeZone = "UTC", DeviceSerialNumbers = new[] { "D1", "D2" }, Recurrence = new { IntervalUnit = "Day", Interval = 2 } } };
            // Devices are given as plain serial strings, and the recurrence uses an interval unit
            // with an interval of 2. Only the auto-setup call asserts the IntervalUnit field.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Devio/AutoSetup", devices), "POST /api/Scheduler/Devio/AutoSetup", "Devio nightly", "D1", "D2", "IntervalUnit");
            // Reuses the same body and checks only the name and the first serial.
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Devio/Reboot", devices), "POST /api/Scheduler/Devio/Reboot", "Devio nightly", "D1");
        }

        [TestMethod]
        public void DevioFirmwareEvent_IsCreated()
        {
            var firmware = new { EventInfo = new { Name = "Devio upgrade", StartDateTime = "2026-12-21T01:00:00", TimeZone = "UTC", FirmwareVersion = "3.0", DeviceSerialNumbers = new[] { "D1" } } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Scheduler/Devio/Firmware", firmware), "POST /api/Scheduler/Devio/Firmware", "Devio upgrade", "3.0", "D1");
        }

        [TestMethod]
        public void Action_IsUpdated()
        {
            var action = new { EventInfo = new { Id = "E1", Name = "Factory reset", DeviceTaskName = "PerformTask", StartDateTime = "2026-12-23T01:00:00", TimeZone = "UTC", ProductFamily = "Tesira", Devices = new[] { new { DeviceSerialNumber = "T1" } } } };
            // The update goes through PUT with the event id inside EventInfo. As with the actions
            // list, the expected command keeps a trailing slash.
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Scheduler/Action", action), "PUT /api/Scheduler/Action/", "Factory reset", "PerformTask", "T1");
        }

        [TestMethod]
        public void SchedulerRoutes_RefuseWhatTheyCheck()
        {
            // session: false sends no session, which gets a 400 with "forgot session cookie". The
            // reply compares equal to a status and text pair.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/Scheduler", session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Put, "api/Scheduler/Action", new { EventInfo = new { Name = "x" } }, session: false));
            // The body is the literal JSON null, so the route sees no data and answers "forgot
            // data".
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/Scheduler/Enable", "null"));
            // An empty object parses but has no EventInfo, which gives "forgot model information"
            // rather than "forgot data".
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot model information"), Send(HttpMethod.Put, "api/Scheduler/Action", new { }));
        }
    }
}
