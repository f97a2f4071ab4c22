/*
 * Tests the QuickLogger file logger and its helper types. The end-to-end test writes a tag file
 * into a fresh temp folder, points SageVueFolder at it and enables logging. It then writes entries
 * under several tags and reads the produced files to see which entries were filtered, formatted or
 * sent to their own files. The other tests call LogTagInfo, QuickLogBag and the reflection and
 * JSON helpers directly with small inputs built in the test.
 */
using MelnoNia.Framework.Utility;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static MelnoNia.Framework.Utility.QuickLogger;

namespace SolsticeTests
{
    /// <summary>
    /// The QuickLogger reads its tag file once per process, so one test drives it through a tag
    /// file in a folder it makes; the other tests cover the parts it rests on.
    /// </summary>
    [TestClass]
    public class QuickLoggerTests
    {
        [TestMethod]
        public void QuickLogger_WritesWhereTheTagFileSays()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            // The current folder is kept so that finally can restore it for other tests.
            var previousFolder = SageVueFolder;
            // The assertions below expect these effects: time stamps for scheduling, a separate
            // prefixed securelogs file for security, a thread id for compliance, devio filtered by
            // serial and widened by ALL_LOGS, atom filtered by device type, and discovery off.
            File.WriteAllLines(Path.Combine(folder, "welvitec.zzz"), new[]
            {
                "scheduling:[time]",
                "security:[file:securelogs][prepend:SEC!]",
                "splitter:[file]",
                "compliance:[threading][datetime]",
                "devio:[serial:SN1,SN2]",
                "atom:[plugin:AtomType]",
                "discovery:[turnoff]",
                "APIRoute",
                "ALL_LOGS:[serial:SN9]",
                "route:[printResponse:testroute]"
            });
            string Log(string name) => File.ReadAllText(Path.Combine(folder, name));
            try
            {
                SageVueFolder = folder;
                // Logging is switched on only for the span of the try block; finally switches it
                // off again.
                DISABLEQUICKLOGGER = false;

                Assert.IsTrue(CanWriteTag(LogTag.scheduling));
                Assert.IsFalse(CanWriteTag(LogTag.discovery));
                Assert.IsFalse(CanWriteTag(LogTag.download));

                WriteLog("plan made", LogTag.scheduling);
                WriteLog("discovered", LogTag.discovery);
                WriteLog("secret", LogTag.security);
                WriteLog("split", LogTag.splitter);
                WriteLog("audited", LogTag.compliance);
                // SN1 passes the devio list, SN9 passes only through the ALL_LOGS line, and SN3
                // matches neither, so it must not be written.
                WriteLogRestricted("devio SN1", "SN1", LogTag.devio);
                WriteLogRestricted("devio SN9", "SN9", LogTag.devio);
                WriteLogRestricted("devio SN3", "SN3", LogTag.devio);
                WriteLogRestricted("atom ok", null, "AtomType", LogTag.atom);
                WriteLogRestricted("atom other", null, "OtherType", LogTag.atom);
                LogRequest("{\"Command\":\"GET /api/Devices\"}");
                // Indent(3) prefixes three spaces to the entries that follow, and Indent(0) must
                // come straight after so that later entries are not indented.
                Indent(3);
                WriteLog("indented", LogTag.scheduling);
                Indent(0);

                var main = Log("QuickLogger.txt");
                StringAssert.StartsWith(main, "Tags in this file: (scheduling)");
                StringAssert.Contains(main, "plan made [");
                StringAssert.Contains(main, $"audited **{Environment.CurrentManagedThreadId}** [");
                StringAssert.Contains(main, "devio SN1");
                StringAssert.Contains(main, "devio SN9");
                StringAssert.Contains(main, "atom ok");
                StringAssert.Contains(main, "[API Request]GET /api/Devices");
                // The text before the first " [" must be exactly three spaces and the message, so
                // the indent comes before the message and the stamp after it.
                Assert.AreEqual("   indented", main.Split(Environment.NewLine).Single(line => line.Contains("indented")).Split(" [")[0]);
                foreach (var unwritten in new[] { "discovered", "devio SN3", "atom other", "secret", "split" })
                {
                    Assert.IsFalse(main.Contains(unwritten), unwritten);
                }
                // The security entry lands in the file named by its file option, with the prepend
                // text directly before the message.
                StringAssert.Contains(Log("QuickLogger.securelogs.txt"), "SEC!secret");
                StringAssert.Contains(Log("QuickLogger.splitter.txt"), "split");

                Assert.IsTrue(GetRouteInformation("testroute", out var route) && route.WriteResponse);
                CollectionAssert.AreEqual(new[] { "SN1", "SN2", "SN9" }, GetSerialsForTag(LogTag.devio));
                // Only the given serials that the devio filter allows come back, so SN1 is kept
                // and SN4 is dropped.
                CollectionAssert.AreEqual(new[] { "SN1" }, ValidateSerialsForTag(LogTag.devio, new List<string> { "SN1", "SN4" }));
            }
            finally
            {
                DISABLEQUICKLOGGER = true;
                SageVueFolder = previousFolder;
                Directory.Delete(folder, true);
            }
        }

        [TestMethod]
        public void QuickLogger_ObscuresPasswordsAndNamesFiles()
        {
            // Every password is masked as five hashes whatever its length, and a blank one becomes
            // an empty string.
            Assert.AreEqual("#####", ObscurePassword("pw"));
            Assert.AreEqual("", ObscurePassword(" "));
            Assert.AreEqual("(ana, #####)", FormatForLog("ana", "pw"));
            Assert.AreEqual("fw.bin", ExtractFileNameFromPath(Path.Combine("a", "b", "fw.bin")));
            Assert.AreEqual("apiv1Data", new RouteInformation("api/v1 Data").RouteFileName);
        }

        [TestMethod]
        public void LogTagInfo_FiltersBySerialAndDeviceTypeAndMergesAllLogs()
        {
            var tag = new LogTagInfo(LogTag.devio) { TagOn = true };
            Assert.IsTrue(tag.ValidateSerialNumbers(new List<string>()), "no filter passes everything");
            tag.AddSerialNumbers("A,B");
            Assert.IsTrue(tag.ValidateSerialNumbers(new List<string> { "C", "B" }));
            // Once A and B are set, a list passes if any member is allowed, an empty list fails,
            // and a null list passes.
            Assert.IsFalse(tag.ValidateSerialNumbers(new List<string>()));
            Assert.IsTrue(tag.ValidateSerialNumbers(null));
            Assert.IsFalse(tag.ValidateSerialNumber("C"));

            var all = new LogTagInfo(LogTag.ALL_LOGS);
            all.AddSerialNumbers("B,C");
            all.AddDeviceTypes("Devio");
            // Merging adds the ALL_LOGS serials without repeating B and takes on its device type
            // filter, so Atom is refused afterwards.
            tag.MergeWithALL_LOGS(all);
            CollectionAssert.AreEqual(new[] { "A", "B", "C" }, tag._serialNumbers);
            Assert.IsFalse(tag.ValidateDeviceType("Atom"));

            var off = new LogTagInfo(LogTag.atom);
            // This tag was never set TagOn; after the merge it must have no serials and must use
            // the LoggerFiles entry under the empty key.
            off.MergeWithALL_LOGS(all);
            Assert.AreEqual(0, off._serialNumbers.Count);
            Assert.AreSame(LogTagInfo.LoggerFiles[string.Empty], off.LoggerFileInfo);
        }

        [TestMethod]
        public void QuickLogBag_RestrictsBySerialAndDeviceType()
        {
            var tag = new LogTagInfo(LogTag.devio);
            tag.AddSerialNumbers("SN1");
            tag.AddDeviceTypes("Devio");
            Assert.IsTrue(new QuickLogBag().OkayToWriteLog(tag));

            var bag = new QuickLogBag();
            bag.AddSerialNumber("SN2");
            // A bag serial outside the tag's list blocks the write, but adding SN1 is enough, so
            // one matching serial suffices; device types behave the same way.
            Assert.IsFalse(bag.OkayToWriteLog(tag));
            bag.AddSerialNumber("SN1");
            Assert.IsTrue(bag.OkayToWriteLog(tag));
            bag.AddDeviceType("Atom");
            Assert.IsFalse(bag.OkayToWriteLog(tag));
            bag.AddDeviceType("Devio");
            Assert.IsTrue(bag.OkayToWriteLog(tag));
        }

        private class Reply
        {
            /// <summary>
            /// Request nests a string dictionary inside an object dictionary, so the helper must
            /// descend two levels of keys to reach Command.
            /// </summary>
            public Dictionary<string, object> Request { get; } = new() { ["Parameters"] = new Dictionary<string, string> { ["Command"] = "GET /api/About" } };
            /// <summary>
            /// The private field is reached only through GetAndCastGenericProperty, which is
            /// expected to read non-public members regardless of name case.
            /// </summary>
            private int code = 200;
        }

        [TestMethod]
        public void QuickLoggerExtensions_ReadNestedValues()
        {
            var reply = new Reply();
            Assert.AreEqual("GET /api/About", QuickLoggerExtensions.GetAndCastGenericProperty(reply, "request", "Parameters", "Command"));
            Assert.IsTrue(QuickLoggerExtensions.GetAndCastGenericProperty(reply, out int code, "CODE"));
            Assert.AreEqual(200, code);
            // A missing key makes the out overload return false and the plain overload return an
            // empty string.
            Assert.IsFalse(QuickLoggerExtensions.GetAndCastGenericProperty(reply, out string _, "Request", "Missing"));
            Assert.AreEqual("", QuickLoggerExtensions.GetAndCastGenericProperty(reply, "Request", "Missing"));
            Assert.IsTrue(reply.Request.IsThisADictionary(out var keyType, out var valueType));
            Assert.AreEqual((typeof(string), typeof(object)), (keyType, valueType));
            Assert.IsFalse(new SortedDictionary<string, string>().IsThisADictionary(out _, out _));

            Assert.AreEqual("5", QuickLoggerExtensions.GetElementFromJsonString("{\"Code\":5}", "Code"));
            Assert.IsNull(QuickLoggerExtensions.GetElementFromJsonString("{\"Code\":5}", "Command"));
            StringAssert.StartsWith("Rebooted".AddUTC(), "Rebooted Now:");
            Assert.IsTrue(QuickLoggerExtensions.GetAndCastGenericProperty(new Speaker { Name = "L" }, "name", out string name));
            Assert.AreEqual("L", name);
        }

        private class Speaker
        {
            public string Name { get; set; }
        }
    }
}
