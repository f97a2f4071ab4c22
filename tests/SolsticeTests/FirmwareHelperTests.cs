/*
 * Exercises `FirmwareHelper`'s static folder settings, the firmware CSV it writes and parses, the
 * version and date parsing of firmware and release-note names, and its file moves. The helper
 * keeps static state: a base folder and a cache of CSV rows filled by any read or write. A test
 * that wants to read the file itself must first empty that cache through `ForgetCachedRows`. Each
 * test builds a temporary base folder with a "FW Updates" subfolder and deletes it afterwards. The
 * firmware models written to the CSV come from one builder that fills every field, so a round trip
 * can compare them field by field.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Solstice.Common;

namespace SolsticeTests
{
    /// <summary>
    /// FirmwareHelper, with its folders, CSV file and firmware files in a folder the test makes.
    /// </summary>
    [TestClass]
    public class FirmwareHelperTests
    {
        private string baseFolder;
        /// <summary>
        /// The "FW Updates" folder inside the base folder, where the helper expects the CSV and
        /// firmware files.
        /// </summary>
        private string updatesFolder;

        [TestInitialize]
        public void MakeFolders()
        {
            baseFolder = Directory.CreateTempSubdirectory().FullName;
            updatesFolder = Directory.CreateDirectory(Path.Combine(baseFolder, "FW Updates")).FullName;
        }

        [TestCleanup]
        public void RemoveFolders()
        {
            Directory.Delete(baseFolder, true);
        }

        /// <summary>
        /// The CSV rows are cached once read or written; writing no rows through another folder
        /// empties the cache, so the next read goes to the file.
        /// </summary>
        private void ForgetCachedRows()
        {
            // This folder also ends in "FW Updates", matching the layout the helper uses for its
            // CSV path.
            var other = Directory.CreateDirectory(Path.Combine(baseFolder, "other", "FW Updates")).FullName;
            FirmwareHelper.WriteStringListsToCSV(other, new List<List<string>>());
        }

        /// <summary>
        /// Every field is filled, and each release name contains a comma, so the CSV writer must
        /// quote it.
        /// </summary>
        private static FirmwareCloudModel Model(string fileName, string version, string kind) => new FirmwareCloudModel
        {
            FileName = fileName,
            Version = version,
            Kind = kind,
            ReleaseDate = "June 2026",
            ReleaseName = "Notes, " + version,
            FirmwareId = Guid.NewGuid(),
            FilePath = "/fw/" + fileName,
            LastUploadDate = "2026-07-01"
        };

        [TestMethod]
        public void FirmwareTypes_AndTheirExtensionSearches()
        {
            // The order of the extensions is part of the check, not just their set.
            CollectionAssert.AreEqual(new[] { "tfa2", "tfa", "dfa", "deb", "mfa" }, FirmwareHelper.GetAllFirmwareTypes().Select(t => t.Extension).ToArray());
            Assert.AreEqual("Modena", FirmwareHelper.GetAllFirmwareTypes().Single(t => t.DeviceTypeEnum == eDeviceType.HybridBox).FirmwareFolder);
            Assert.AreEqual("*.tfa2", FirmwareHelper.GetFirmwareExtensionSearch(eDeviceType.Tesira));
            // Workhorse has no firmware type, so asking for its search pattern throws a plain
            // Exception.
            Assert.ThrowsException<Exception>(() => FirmwareHelper.GetFirmwareExtensionSearch(eDeviceType.Workhorse));
        }

        [TestMethod]
        public void Folders_AreBuiltFromTheBaseFolder()
        {
            // Given an executable's path, the helper uses the executable's folder and adds "FW
            // Updates".
            FirmwareHelper.SetSageVueBaseFolder(Path.Combine(baseFolder, "SageVue.exe"));
            Assert.AreEqual(updatesFolder, FirmwareHelper.FirmwareBaseFolder);
            FirmwareHelper.SetSageVueBaseFolder(baseFolder + Path.DirectorySeparatorChar);
            // Setting an empty base folder afterwards still leaves the firmware folder under the
            // test's base folder.
            FirmwareHelper.SetSageVueBaseFolder("");
            StringAssert.StartsWith(FirmwareHelper.FirmwareBaseFolder, baseFolder);
            FirmwareHelper.SetFirmwareFolder(updatesFolder);
            Assert.AreEqual(updatesFolder, FirmwareHelper.FirmwareUpdatesFolder());
            // Firmware in a device subfolder maps to the CSV one level up, in the updates folder.
            Assert.AreEqual(Path.Combine(updatesFolder, "FirmwareInfo.csv"), FirmwareHelper.GetCSVFileNameFromPath(Path.Combine(updatesFolder, "Tesira", "a.tfa2")));
            // A path that contains no updates folder throws instead of guessing a location.
            Assert.ThrowsException<ArgumentOutOfRangeException>(() => FirmwareHelper.GetCSVFileNameFromPath(baseFolder));
        }

        [TestMethod]
        public void FirmwareModels_AreWrittenToTheCsvAndReadBack()
        {
            var tesira = Model("TesiraFirmware_v4.2.0.15.tfa2", "4.2.0.15", "Tesira");
            var devio = Model("DevioCr1_2.1.0.5.dfa", "2.1.0.5", "Devio");
            devio.ReleaseDate = "";
            devio.ReleaseNotes = "Released September 2019 - Firmware 2.1.0.5";
            FirmwareHelper.SaveFirmwareModelListAndWriteToCSV(updatesFolder, new List<FirmwareCloudModel> { tesira, devio });

            // Both checks are answered from the rows just cached by the write, not from the file.
            Assert.IsTrue(FirmwareHelper.HasCloudData());
            Assert.AreEqual("2.1.0.5", FirmwareHelper.GetFirmwareInformationFromMeta()[1].Version);
            var csvFile = Path.Combine(updatesFolder, "FirmwareInfo.csv");
            StringAssert.Contains(File.ReadAllText(csvFile), "\"Notes, 4.2.0.15\"");

            // Empties the cache, so the next read parses the file on disk.
            ForgetCachedRows();
            var error = "";
            var rows = FirmwareHelper.GetObjectListsFromCSV(csvFile, ref error);
            Assert.AreEqual("", error);
            var first = FirmwareHelper.ConvertStringArrayToFirmwareModel(rows[0].ToArray());
            // Deprecated was never set on the model yet reads back as "false".
            Assert.AreEqual((tesira.FileName, tesira.Version, tesira.ReleaseName, tesira.FirmwareId, tesira.FilePath, tesira.Kind, tesira.LastUploadDate, "false"),
                (first.FileName, first.Version, first.ReleaseName, first.FirmwareId, first.FilePath, first.Kind, first.LastUploadDate, first.Deprecated));
            // Devio's ReleaseDate was written empty; the row read back holds "September 2019", the
            // month and year after "Released" in its notes.
            Assert.AreEqual("September 2019", FirmwareHelper.ConvertStringArrayToFirmwareModel(rows[1].ToArray()).ReleaseDate);
            // A row holds exactly one field per column of `eFirmwareUpdateColumns`.
            Assert.AreEqual(Enum.GetValues<eFirmwareUpdateColumns>().Length, rows[1].Count);
        }

        [TestMethod]
        public void Csv_RowsThatCannotBeReadGiveTheirError()
        {
            var csvFile = Path.Combine(updatesFolder, "broken.csv");
            // Each case pairs a line with its expected error and field count. An odd number of
            // quotes gives an error and no fields. Text after a closing quote stops after one
            // field. A trailing comma adds an empty third field with no error.
            foreach (var (line, message, fields) in new[] { ("\"open,b", "Odd numbered quotes", 0), ("\"a\"b,c", "Missing comma after quoted text", 1), ("x,\"y\",", "", 3) })
            {
                File.WriteAllText(csvFile, line);
                // Without this, the read would return the rows cached from the previous case.
                ForgetCachedRows();
                var error = "";
                var rows = FirmwareHelper.GetObjectListsFromCSV(csvFile, ref error);
                Assert.AreEqual(message, error, line);
                Assert.AreEqual(fields, rows.Single().Count, line);
            }
        }

        [TestMethod]
        public void Versions_AreReadFromFirmwareFileNames()
        {
            // "Main" files are part 1 of 2 and "Recovery" files part 2 of 2, while a plain
            // "Firmware" file gets the bare version.
            Assert.AreEqual("4.2.0.15 1 of 2", FirmwareHelper.ExtractTesiraVersion("TesiraMain_v4.2.0.15.tfa2"));
            Assert.AreEqual("4.2.0.15 2 of 2", FirmwareHelper.ExtractTesiraVersion("TesiraRecovery_v4.2.0.15.tfa2"));
            Assert.AreEqual("4.2.0.15", FirmwareHelper.ExtractTesiraVersion("TesiraFirmware_v4.2.0.15.tfa2"));
            // A version with only two parts is not recognised, so the result is empty.
            Assert.AreEqual("", FirmwareHelper.ExtractTesiraVersion("TesiraFirmware_v4.2.tfa2"));
            Assert.AreEqual("2.1.0.5", FirmwareHelper.ExtractDevioVersion("DevioSCR_2.1.0.5.dfa"));
            Assert.AreEqual("1.2.3.4567", FirmwareHelper.ExtractAtomVersion("atom_1.2.3.4567.deb"));
            Assert.AreEqual("", FirmwareHelper.ExtractAtomVersion("readme.txt"));
        }

        [TestMethod]
        public void ReleaseNotes_AreReadAndGiveTheReleaseDate()
        {
            var firmware = Path.Combine(updatesFolder, "TesiraMain_v4.2.0.15.tfa2");
            // The notes file sits beside the firmware, with ".ReleaseNotes.txt" in place of the
            // extension.
            var notes = FirmwareHelper.GetDefaultReleaseNotesName(firmware);
            Assert.AreEqual(Path.Combine(updatesFolder, "TesiraMain_v4.2.0.15.ReleaseNotes.txt"), notes);
            File.WriteAllText(notes, "Tesira Released March 2024 - Firmware 4.2");
            var text = FirmwareHelper.ReadReleaseNotes(notes);
            Assert.AreEqual("March 2024", FirmwareHelper.GetReleaseDateFromNotes(text));
            // "Marchember" is no month, so no date is found.
            Assert.AreEqual("", FirmwareHelper.GetReleaseDateFromNotes("Released Marchember 2024 - Firmware"));
            Assert.AreEqual("", FirmwareHelper.GetReleaseDateFromNotes("No date here"));
            Assert.AreEqual("", FirmwareHelper.ReadReleaseNotes(" "));
            var words = "Released March 2024";
            // ReadWord returns the first word and removes it and the following space from the
            // string passed by ref.
            Assert.AreEqual("Released", FirmwareHelper.ReadWord(ref words, true));
            Assert.AreEqual("March 2024", words);
        }

        [TestMethod]
        public void DeviceType_IsTakenFromTheKind()
        {
            // Kind is matched case-insensitively.
            Assert.AreEqual(eDeviceType.Tesira, FirmwareHelper.GetFirmwareDeviceType(new FirmwareCloudModel { Kind = "TESIRA" }));
            Assert.AreEqual(eDeviceType.Devio, FirmwareHelper.GetFirmwareDeviceType(new FirmwareCloudModel { Kind = "devio" }));
            Assert.AreEqual(eDeviceType.Atom, FirmwareHelper.GetFirmwareDeviceType(new FirmwareCloudModel { Kind = "Atom" }));
            // HybridBox has a firmware type but cannot be taken from a kind, so it throws.
            Assert.ThrowsException<Exception>(() => FirmwareHelper.GetFirmwareDeviceType(new FirmwareCloudModel { Kind = "HybridBox" }));
            var unnamed = new FirmwareCloudModel { Kind = "Tesira", Version = "4.3.0.1" };
            // Builds the firmware and notes file names from the kind and version.
            FirmwareHelper.FigureDefaultFirmwareInformation(unnamed);
            Assert.AreEqual(("TesiraFirmware_v4.3.0.1.tfa2", "TesiraFirmware_v4.3.0.1.ReleaseNotes.txt"), (unnamed.FileName, unnamed.ReleaseName));
        }

        [TestMethod]
        public void TesiraFiles_AreMovedWithTheirNotes()
        {
            var tesiraFolder = Directory.CreateDirectory(Path.Combine(updatesFolder, "Tesira")).FullName;
            File.WriteAllText(Path.Combine(updatesFolder, "TesiraMain_v4.2.0.15.tfa2"), "fw");
            File.WriteAllText(Path.Combine(updatesFolder, "TesiraMain_v4.2.0.15.ReleaseNotes.txt"), "notes");
            File.WriteAllText(Path.Combine(updatesFolder, "DevioCr1_2.1.0.5.dfa"), "devio");
            // Moves Tesira firmware with its notes, and leaves the Devio file where it was.
            FirmwareHelper.MoveTesiraFilesToTesiraFolder(updatesFolder, tesiraFolder);
            CollectionAssert.AreEquivalent(new[] { "TesiraMain_v4.2.0.15.tfa2", "TesiraMain_v4.2.0.15.ReleaseNotes.txt" }, Directory.GetFiles(tesiraFolder).Select(Path.GetFileName).ToArray());
            CollectionAssert.AreEqual(new[] { "DevioCr1_2.1.0.5.dfa" }, Directory.GetFiles(updatesFolder).Select(Path.GetFileName).ToArray());
        }

        [TestMethod]
        public void Moving_OverAnExistingFileKeepsTheDestinationAndDropsTheSource()
        {
            var destination = Directory.CreateDirectory(Path.Combine(updatesFolder, "Devio")).FullName;
            File.WriteAllText(Path.Combine(destination, "a.dfa"), "kept");
            var source = Path.Combine(updatesFolder, "a.dfa");
            File.WriteAllText(source, "duplicate");
            // When the destination already holds a file of that name, it keeps that file and the
            // source is deleted.
            FirmwareHelper.MoveToFolderAndDelete(source, destination);
            Assert.IsFalse(File.Exists(source));
            Assert.AreEqual("kept", File.ReadAllText(Path.Combine(destination, "a.dfa")));
        }

        [TestMethod]
        public void ProtectedFile_IsDeleted()
        {
            var file = Path.Combine(updatesFolder, "locked.dfa");
            File.WriteAllText(file, "x");
            // The read-only flag must not stop the delete.
            new FileInfo(file).IsReadOnly = true;
            FirmwareHelper.DeleteProtectedFile(file);
            Assert.IsFalse(File.Exists(file));
            // Deleting a file that is already gone must not throw.
            FirmwareHelper.DeleteProtectedFile(file);
        }
    }
}
