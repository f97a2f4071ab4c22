/*
 * Checks how a document manager creates, saves, loads and backs up documents, and how a serializer
 * writes them as a file header, a length and the text. A small `Note` document, its header and its
 * serializer plug into the library the way a caller's own types would. A `Speaker` type does the
 * same for the XML serializer base. Each test works in its own temporary folder, made before it
 * runs and deleted after. The last test drives `XmlUtility` directly with one attribute of each
 * supported type plus an attribute whose text parses as none of them.
 */
using System.Xml.Linq;
using MelnoNia.Framework.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace SolsticeTests
{
    /// <summary>
    /// Documents, their serializer and file header, and the XML helpers, through a small document
    /// type handed in as the library's caller would.
    /// </summary>
    [TestClass]
    public class DocumentTests
    {
        /// <summary>
        /// The smallest document the tests need: its only content is the text that the serializer
        /// reads and writes whole.
        /// </summary>
        private class Note : Document
        {
            public string Text { get; set; }
        }

        private class NoteHeader : DocumentFileHeader
        {
            public override string Tag => "NOTE";
        }

        /// <summary>
        /// Stores the file contents as the note's text and back again, so every byte check in the
        /// file-format test concerns only the header and length around that text.
        /// </summary>
        private class NoteSerializer : DocumentSerializer<Note>
        {
            public NoteSerializer()
            {
                // Set here so every file this serializer writes or reads is checked against the
                // "NOTE" tag.
                FileHeader = new NoteHeader();
            }

            public override Note CreateDocument(string fileContents, string filePath)
            {
                var note = new Note { Text = fileContents };
                note.SetPath(filePath);
                return note;
            }

            public override string GetContents(Note document) => document.Text;
        }

        private enum Shade { Light, Dark }

        private class Speaker
        {
            public string Name { get; set; }
            public int Channels { get; set; }
        }

        private class SpeakerSerializer : XmlSerializer<Speaker>
        {
            public override string ElementName => "Speaker";

            /// <summary>
            /// Stores both properties as attributes; reading falls back to "none" and 0 when an
            /// attribute is absent or unreadable.
            /// </summary>
            public override XElement SerializeToElement(Speaker data) =>
                new XElement(ElementName, SetAttributeValue("Name", data.Name), SetAttributeValue("Channels", data.Channels));

            public override Speaker DeserializeFromElement(XElement data) =>
                new Speaker { Name = GetAttributeValue(data, "Name", "none"), Channels = GetAttributeValue(data, "Channels", 0) };
        }

        private string folder;

        [TestInitialize]
        public void MakeFolder()
        {
            // A new folder for each test, so files from one test never meet another.
            folder = Directory.CreateTempSubdirectory().FullName;
        }

        [TestCleanup]
        public void RemoveFolder()
        {
            // Recursive, so the files a test leaves behind go with the folder.
            Directory.Delete(folder, true);
        }

        [TestMethod]
        public void DocumentManager_CreatesSavesLoadsAndBacksUpWithItsEvents()
        {
            var manager = new DocumentManager<Note>(new NoteSerializer());
            var events = new List<string>();
            manager.BeforeDocumentLoaded += (s, e) => events.Add("BeforeLoaded");
            manager.AfterDocumentLoaded += (s, e) => events.Add("AfterLoaded:" + e.Document.Title);
            manager.BeforeDocumentSaved += (s, e) => events.Add("BeforeSaved");
            manager.AfterDocumentSaved += (s, e) => events.Add("AfterSaved");
            var path = Path.Combine(folder, "rack.note");

            // The title comes from the file name without its extension: "rack.note" gives "rack".
            var created = manager.Create(path);
            Assert.AreSame(created, manager.ActiveDocument);
            Assert.AreEqual("rack", created.Title);
            // Create only names the document; nothing reaches disk until a save with contents.
            Assert.IsFalse(File.Exists(path), "a document with no contents writes no file");

            created.Text = "amp 1, amp 2";
            created.IsModified = true;
            manager.Save();
            // A successful save clears the modified flag.
            Assert.IsFalse(created.IsModified);

            var loaded = manager.Load(path);
            Assert.AreEqual("amp 1, amp 2", loaded.Text);
            // After the load, the manager holds exactly one document, and it is the one just
            // loaded.
            Assert.AreSame(loaded, manager.Documents.Single());

            var backup = Path.Combine(folder, "rack.bak");
            manager.SaveBackup(loaded, backup);
            Assert.AreEqual("amp 1, amp 2", new NoteSerializer().Deserialize(backup).Text);
            // Fixes the exact order in which the four handlers ran across the calls above: two
            // load pairs and two save pairs, with `AfterLoaded` seeing the title "rack" both
            // times.
            CollectionAssert.AreEqual(new[] { "BeforeLoaded", "BeforeSaved", "AfterSaved", "AfterLoaded:rack", "BeforeSaved", "AfterSaved", "BeforeLoaded", "AfterLoaded:rack" }, events);

            loaded.Text = "amp 3";
            manager.Save();
            // SaveBackup writes the copy to rack.bak without moving the document, so the next
            // plain Save still goes to rack.note.
            Assert.AreEqual("amp 3", new NoteSerializer().Deserialize(path).Text, "a backup leaves the document on its own file");
        }

        [TestMethod]
        public void DocumentManager_ReportsWhatItCannotLoadOrSave()
        {
            var manager = new DocumentManager<Note>(new NoteSerializer());
            var failures = new List<string>();
            // A missing file gives null rather than an exception.
            Assert.IsNull(manager.Load(Path.Combine(folder, "missing.note")));

            // FilePath points into a folder that does not exist, so writing must fail.
            var unwritable = new Note { Text = "x", FilePath = Path.Combine(folder, "no such folder"), FileName = "a.note" };
            // With no `DocumentSaveFailed` handler attached, the failure surfaces as the
            // exception. The handler is attached only afterwards, so this order matters.
            Assert.ThrowsException<DirectoryNotFoundException>(() => manager.Save(unwritable));
            manager.DocumentSaveFailed += (s, e) => failures.Add(e.FileName);
            // The same save, now with a handler, reports the file name to it instead of throwing.
            manager.Save(unwritable);
            CollectionAssert.AreEqual(new[] { "a.note" }, failures);
            Assert.IsTrue(new Note().IsUnNamed);
        }

        [TestMethod]
        public void DocumentFile_IsHeaderThenBigEndianLengthThenCompressedText()
        {
            var path = Path.Combine(folder, "hall.note");
            // 300 characters, so the length needs more than one byte and its byte order shows.
            var note = new Note { Text = new string('x', 300) };
            note.SetPath(path);
            new NoteSerializer().Serialize(note);

            var bytes = File.ReadAllBytes(path);
            CollectionAssert.AreEqual("NOTE"u8.ToArray(), bytes.Take(4).ToArray());
            // 300 is 1 × 256 + 44, so big-endian order puts 0, 0, 1, 44 straight after the tag.
            CollectionAssert.AreEqual(new byte[] { 0, 0, 1, 44 }, bytes.Skip(4).Take(4).ToArray());
            using (var stream = new FileStream(path, FileMode.Open))
            {
                Assert.IsTrue(new NoteHeader().ReadHeader(stream));
                // Reading the header consumes only the four tag bytes and leaves the stream at the
                // length.
                Assert.AreEqual(4, stream.Position);
            }

            // Keeps the length and body but swaps the tag, so the null result comes from the
            // header check alone.
            File.WriteAllBytes(path, "JUNK"u8.ToArray().Concat(bytes.Skip(4)).ToArray());
            Assert.IsNull(new NoteSerializer().Deserialize(path));
        }

        [TestMethod]
        public void XmlSerializer_RoundTripsAndFallsBackOnBadInput()
        {
            var serializer = new SpeakerSerializer();
            var xml = serializer.Serialize(new Speaker { Name = "Left", Channels = 2 });
            var speaker = serializer.Deserialize(xml);
            Assert.AreEqual(("Left", 2), (speaker.Name, speaker.Channels));
            // A null object serializes to an empty string, not to an empty element.
            Assert.AreEqual(string.Empty, serializer.Serialize(null));
            // Unparseable XML gives null instead of throwing.
            Assert.IsNull(serializer.Deserialize("<Speaker"));
        }

        [TestMethod]
        public void XmlUtility_ReadsBackEachTypeWithDefaultsForMissingOrWrongValues()
        {
            var xml = new XmlUtility();
            var id = Guid.NewGuid();
            var when = new DateTime(2026, 12, 13, 10, 30, 0);
            var offset = new DateTimeOffset(when, TimeSpan.FromHours(2));
            // A null string attribute, one attribute per supported type, a "Bad" attribute that
            // parses as none of them, and an element whose text is split across a child.
            var element = new XElement("Device",
                xml.SetAttributeValue("Name", (string)null), xml.SetAttributeValue("Count", 7), xml.SetAttributeValue("On", true),
                xml.SetAttributeValue("At", when), xml.SetAttributeValue("Id", id), xml.SetAttributeValue("Offset", offset),
                xml.SetAttributeValue("Shade", Shade.Dark), new XAttribute("Bad", "abc"), new XElement("Notes", "rack ", new XElement("Row", "3")));

            // A null string is stored as an empty attribute, and a present attribute beats the
            // default, so the result is "" rather than "default".
            Assert.AreEqual("", xml.GetAttributeValue(element, "Name", "default"));
            Assert.AreEqual(7, xml.GetAttributeValue(element, "Count", 0));
            Assert.IsTrue(xml.GetAttributeValue(element, "On", false));
            Assert.AreEqual(when, xml.GetAttributeValue(element, "At", DateTime.MinValue));
            Assert.AreEqual(id, xml.GetAttributeValue(element, "Id", Guid.Empty));
            Assert.AreEqual(offset, xml.GetAttributeValue(element, "Offset", DateTimeOffset.MinValue));
            Assert.AreEqual(Shade.Dark, xml.GetAttributeValue(element, "Shade", Shade.Light));
            // The element's value joins its own text with its descendants' text: "rack " + "3".
            Assert.AreEqual("rack 3", xml.GetElementValue(element, "Notes", "none"));

            // For int, bool, Guid and DateTime, text that won't parse gives back the caller's
            // default.
            Assert.AreEqual(5, xml.GetAttributeValue(element, "Bad", 5));
            Assert.IsTrue(xml.GetAttributeValue(element, "Bad", true));
            Assert.AreEqual(Guid.Empty, xml.GetAttributeValue(element, "Bad", Guid.Empty));
            Assert.AreEqual(when, xml.GetAttributeValue(element, "Bad", when));
            Assert.AreEqual("none", xml.GetAttributeValue(null, "Name", "none"));
            Assert.AreEqual("none", xml.GetElementValue(element, "Missing", "none"));
            // Enums do not fall back: an unknown name throws instead.
            Assert.ThrowsException<ArgumentException>(() => xml.GetAttributeValue(element, "Bad", Shade.Light));
            // Each of 20 calls with an empty name must produce an attribute whose name is an
            // underscore-led GUID.
            for (var unnamed = 0; unnamed < 20; ++unnamed)
            {
                Assert.IsTrue(Guid.TryParse(xml.SetAttributeValue("", unnamed).Name.LocalName.TrimStart('_'), out _));
            }
        }
    }
}
