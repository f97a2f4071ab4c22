/*
 * Static helpers for firmware files on disk and the metadata that describes them. A fixed table of
 * device types gives each one a file extension and a folder, and that table drives the search
 * patterns used to find, move and name files. Cloud metadata is cached in static fields, turned
 * into string rows and written to FirmwareInfo.csv under the "FW Updates" segment of a path.
 * Reading parses that CSV back, handling quoted fields, and caches the rows. Separate helpers pull
 * version numbers out of file names and release dates out of release-note text.
 */
namespace Solstice.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class FirmwareHelper
    {
        //NOTE::: When we need to extend compatibility with another firmware type we need to edit this object
        public static List<FirmwareType> GetAllFirmwareTypes()
        {
            // The list is built once, on first call, and published only once it is whole. The check
            // is not locked, so two first calls at once can each build a list.
            if(_firmwareTypes == null)
            {
                // Order matters: Tesira has two entries and lookups take the first match, so tfa2
                // wins over tfa for search patterns and default file names.
                var firmwareTypes = new List<FirmwareType>();
                firmwareTypes.Add(new FirmwareType {
                    DeviceTypeEnum = eDeviceType.Tesira,
                    Extension = eFirmwareFolderExtensions.tfa2.ToString(),
                    FirmwareFolder = eFirmwareFolderNames.Tesira.ToString(),
                    Downloadable = true });
                firmwareTypes.Add(new FirmwareType {
                    DeviceTypeEnum = eDeviceType.Tesira,
                    Extension = eFirmwareFolderExtensions.tfa.ToString(),
                    FirmwareFolder = eFirmwareFolderNames.Tesira.ToString(),
                    Downloadable = true });
                firmwareTypes.Add(new FirmwareType
                {
                    DeviceTypeEnum = eDeviceType.Devio,
                    Extension = eFirmwareFolderExtensions.dfa.ToString(),
                    FirmwareFolder = eFirmwareFolderNames.Devio.ToString(),
                    Downloadable = true
                });
                firmwareTypes.Add(new FirmwareType {
                    DeviceTypeEnum = eDeviceType.Atom,
                    Extension = eFirmwareFolderExtensions.deb.ToString(),
                    FirmwareFolder = eFirmwareFolderNames.Atom.ToString(),
                    Downloadable = true });
                firmwareTypes.Add(new FirmwareType
                {
                    DeviceTypeEnum = eDeviceType.HybridBox,
                    Extension = eFirmwareFolderExtensions.mfa.ToString(),
                    FirmwareFolder = eFirmwareFolderNames.Modena.ToString(),
                    Downloadable = true
                });
                _firmwareTypes = firmwareTypes;
            }
            return _firmwareTypes;
        }

        static List<FirmwareType> _firmwareTypes = null;

        private static string _sageVueBaseFolder = null;
        /// <summary>
        /// SetSageVueBaseFolder must have stored a folder first; while the field is null,
        /// Path.Combine throws ArgumentNullException.
        /// </summary>
        public static string FirmwareBaseFolder { get {
                return Path.Combine(_sageVueBaseFolder, "FW Updates"); } }

        public static void SetSageVueBaseFolder(string folder)
        {
            // Null or empty input is ignored and the previous folder kept.
            if(!string.IsNullOrEmpty(folder))
            {
                // A path not ending in a separator is cut back to its parent: C:\Data\App becomes
                // C:\Data, while C:\Data\ has an empty file name and is kept as it is.
                if(!string.IsNullOrWhiteSpace(Path.GetFileName(folder)))
                {
                    folder = Path.GetDirectoryName(folder);
                }
                _sageVueBaseFolder = folder;
            }
        }

        //Solstice constantly creates this file and puts it in the FW folder. 
        public static string FirmwareInfoFile = "FirmwareInfo.csv";
        //List of List for writing and reading csv file for Firmware Information
        static List<List<string>> _csvList = new List<List<string>>();
        //keep csv lists out of nameSpace to allow code compatibility
        static object csvLock = new object();

        public static void DeleteProtectedFile(string filePath)
        {
            if(File.Exists(filePath))
            {
                var fileInfo = new System.IO.FileInfo(filePath);
                fileInfo.IsReadOnly = true;
                // Attributes are reset to Normal before deleting, so a read-only file does not
                // make File.Delete fail.
                System.IO.File.SetAttributes(filePath, FileAttributes.Normal);
                System.IO.File.Delete(filePath);
            }
        }

        //PUBLIC MEMBERS
        //WRITER
        public static void WriteStringListsToCSV(string path, List<List<string>> lists)
        {
            // The cache is replaced by the given rows, so a later GetObjectListsFromCSV returns
            // them without reading the file.
            _csvList = lists;
            WriteStringListsToCSVInFile(path, lists);
        }

        //READER
        public static List<List<string>> GetObjectListsFromCSV(string path, ref string error)
        {
            // The file is read only while the cache is empty; after that the cached rows come back
            // whatever path is passed. An empty or unreadable file leaves the cache empty, so the
            // next call reads again.
            if(_csvList.Count == 0)
            {
                _csvList = GetObjectListsFromCSVOnFile(path, ref error);
            }
            return _csvList;
        }

        #region file writer/reader
        //PRIVATE MEMBERS
        //WRITER
        static void WriteStringListsToCSVInFile(string path, List<List<string>> lists)
        {
            var quote = '"'.ToString();
            string csvLine;
            var csvList = new List<string>();

            foreach (var list in lists)
            {
                // The quoting works on an array made from the row, so the caller's list keeps its
                // unquoted values.
                var fields = list.ToArray();
                //find any comma's and wrap that string with double quotes
                for (int i = 0; i < fields.Length; i++)
                {
                    // A field containing a comma is wrapped in double quotes so the reader keeps
                    // it whole: the fields a,b and c become "a,b",c. Null fields pass this check
                    // untouched, and string.Join writes them as empty.
                    if (!string.IsNullOrWhiteSpace(fields[i])
                        && fields[i].Contains(','))
                        fields[i] = quote + fields[i] + quote;
                }
                csvLine = string.Join(",", fields);
                csvList.Add(csvLine);
            }

            WriteStringListToCSV(path, csvList);
        }
        static void WriteStringListToCSV(string path, List<string> csvList)
        {
            var csvFile = string.Empty;
            // The shared lock stops this delete-and-rewrite from overlapping another write or a
            // read of the file.
            lock (csvLock)
            {
                try
                {
                    // The target is always FirmwareInfo.csv under the path's FW Updates folder,
                    // not path itself. If path has no such segment, the lookup throws and the
                    // empty catch swallows it, so nothing is written.
                    csvFile = GetCSVFileNameFromPath(path);
                    if (File.Exists(csvFile))
                    {
                        File.Delete(csvFile);
                    }

                    using (var streamWriter = new StreamWriter(csvFile, false))
                    {
                        foreach (string line in csvList)
                        {
                            streamWriter.WriteLine(line);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        //READER
        static protected List<List<string>> GetObjectListsFromCSVOnFile(string path, ref string error)
        {
            // Parsing stops at the first bad line: the error text goes to error, and the rows
            // parsed so far are still returned.
            var csvObjects = new List<List<string>>();

            // A missing file returns an empty list and leaves error unchanged.
            if (File.Exists(path))
            {
                try
                {
                    //must lock the entire file read
                    var lines = new string[] { };

                    // Only the read is locked; parsing then works on the lines already in memory.
                    lock (csvLock)
                    {
                        lines = File.ReadAllLines(path);
                    }
                    foreach (var line in lines)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            List<string> csvObj = new List<string>();
                            // The row is added before it is parsed, so a line that fails part way
                            // still appears with the fields read so far.
                            csvObjects.Add(csvObj);

                            //need to parse for the quotes around fields, the commas inside the quote would hurt us
                            //take the position of the comma... 
                            string csv = line.Trim();
                            // Each pass takes one field off the front of csv. For "a,b",c the
                            // quote branch finds the closing quote at index 4 and adds a,b. It
                            // then skips the quote and comma, leaving c, which the plain branch
                            // adds as the last field.
                            while (!string.IsNullOrWhiteSpace(csv))
                            {
                                //if the first char is a quote, find the next quote
                                if (csv[0] == '"')
                                {
                                    // The field runs to the next double quote. A missing closing
                                    // quote throws, and the outer catch turns that into error.
                                    int i = csv.IndexOf('"', 1);
                                    if (i == -1)
                                        throw new Exception("Odd numbered quotes");
                                    var quoteField = csv.Substring(1, i - 1);
                                    csvObj.Add(quoteField);
                            
                                    //check for last entry
                                    if (csv.Length == i + 1)
                                        break;
                                    if (csv[i + 1] != ',')
                                        throw new Exception("Missing comma after quoted text");
                                    // A quoted field followed by a trailing comma yields an extra
                                    // empty last field.
                                    if (csv.Length == i + 2)//last entry
                                    {
                                        csvObj.Add(string.Empty);
                                        break;
                                    }
                                    //go past the comma and keep going
                                    csv = csv.Substring(i + 2);
                                }
                                else
                                {
                                    // An unquoted field runs up to the next comma and is kept
                                    // untrimmed.
                                    int i = csv.IndexOf(',');
                                    //last entry. 
                                    if (i == -1)
                                    {
                                        csvObj.Add(csv);
                                        break;
                                    }

                                    var field = csv.Substring(0, i);
                                    csvObj.Add(field);

                                    //check for empty last entry: end with a ',' 
                                    if (csv.Length == i + 1)
                                    {
                                        // A line ending in a comma, such as x, gives two fields: x
                                        // and an empty one.
                                        csvObj.Add(string.Empty);
                                        break;
                                    }
                                    //go past the comma and keep going
                                    csv = csv.Substring(i + 1);
                                }//not a quote
                            }//while
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }
            return csvObjects;
        }
        #endregion

        //NOTE ::: This functoin only really works for windows users (that being said - the FirmwareController only runs on Windows computers... )
        #region filePath and fileName 

        public static string GetCSVFileNameFromPath(string filePath)
        {
            // Case-sensitive and takes the first occurrence: for C:\Data\FW Updates\Tesira\x.tfa2
            // the index is 8, the prefix is C:\Data\, and the result is C:\Data\FW
            // Updates\FirmwareInfo.csv.
            var fwFolder = "FW Updates";
            var fwFolderIndex = filePath.IndexOf(fwFolder);
            // With no FW Updates segment the index is -1, and Substring throws
            // ArgumentOutOfRangeException.
            var pathToFwFolder = filePath.Substring( 0, fwFolderIndex );

            return Path.Combine(pathToFwFolder, fwFolder, FirmwareInfoFile);
        }
        #endregion

        #region Conversion Methods - change to and from FirmwareCloudModel and string array
        public static string[] ConvertFirmwareModelToStringArray(FirmwareCloudModel model)
        {
            // One slot per eFirmwareUpdateColumns value, indexed by the member's integer value.
            // Slots not assigned here stay null and are written out as empty fields.
            var row = new string[Enum.GetValues(typeof(eFirmwareUpdateColumns)).Length];
            row[(int)eFirmwareUpdateColumns.FileName] = model.FileName;
            row[(int)eFirmwareUpdateColumns.Version] = model.Version;

            // An empty ReleaseDate is recovered from text such as "Released March 2020" in the
            // notes, or stays empty if no such text is found.
            if (String.IsNullOrWhiteSpace(model.ReleaseDate)) //then we need to take from the release notes :(
            {
                row[(int)eFirmwareUpdateColumns.ReleaseDate] = GetReleaseDateFromNotes(model.ReleaseNotes);
            }
            else
            {
                row[(int)eFirmwareUpdateColumns.ReleaseDate] = model.ReleaseDate;
            }
            if (String.IsNullOrWhiteSpace(model.ReleaseName))
            {
                // A missing release name defaults to the file name with its extension swapped for
                // ReleaseNotes.txt.
                row[(int)eFirmwareUpdateColumns.ReleaseName] = GetDefaultReleaseNotesName(model.FileName);
            }
            else
            {
                row[(int)eFirmwareUpdateColumns.ReleaseName] = model.ReleaseName;
            }
            // DateDownloaded is always blank when the row is built here.
            row[(int)eFirmwareUpdateColumns.DateDownloaded] = string.Empty;
            row[(int)eFirmwareUpdateColumns.NotesType] = model.ReleaseNotesType;
            row[(int)eFirmwareUpdateColumns.BlobReference] = model.BlobReference;
            row[(int)eFirmwareUpdateColumns.FirmwareId] = model.FirmwareId.ToString();
            row[(int)eFirmwareUpdateColumns.FilePath] = model.FilePath;
            //ReleaseNotes = eFirmwareColumns.ReleaseNotes = 9
            row[(int)eFirmwareUpdateColumns.Kind] = model.Kind;
            row[(int)eFirmwareUpdateColumns.LastUploadDate] = model.LastUploadDate;
            row[(int)eFirmwareUpdateColumns.Deprecated] = model.Deprecated;

            return row;
        }

        /// <summary>
        /// The row must reach every column index used below, or an IndexOutOfRangeException
        /// follows. The FirmwareId slot must hold a GUID string, because new Guid throws
        /// FormatException otherwise. Release notes are not stored in the row, so they come back
        /// empty.
        /// </summary>
        public static FirmwareCloudModel ConvertStringArrayToFirmwareModel(string[] row)
        {
            return new FirmwareCloudModel
            {
                FileName = row[(int)eFirmwareUpdateColumns.FileName],
                Version = row[(int)eFirmwareUpdateColumns.Version],
                ReleaseDate = row[(int)eFirmwareUpdateColumns.ReleaseDate],
                ReleaseName = row[(int)eFirmwareUpdateColumns.ReleaseName],
                ReleaseNotesType = row[(int)eFirmwareUpdateColumns.NotesType],
                BlobReference = row[(int)eFirmwareUpdateColumns.BlobReference],
                FirmwareId = new Guid(row[(int)eFirmwareUpdateColumns.FirmwareId]),
                FilePath = row[(int)eFirmwareUpdateColumns.FilePath],
                //ReleaseNotes = eFirmwareColumns.ReleaseNotes = 9
                Kind = row[(int)eFirmwareUpdateColumns.Kind],
                LastUploadDate = row[(int)eFirmwareUpdateColumns.LastUploadDate],
                Deprecated = row[(int)eFirmwareUpdateColumns.Deprecated],
                ReleaseNotes = string.Empty
            };
        }//ConvertStringArrayToFirmwareModel

        #endregion
        //Need this to know what version is in our FirmewareInfo.csv file
        static string _sageVueFWFolder = null;
        public static void SetFirmwareFolder(string fwFolderName)
        {
            _sageVueFWFolder = fwFolderName;
        }
        public static string FirmwareUpdatesFolder()
        {
            return _sageVueFWFolder;
        }

        //metadata specific
        static List<FirmwareCloudModel> _metaDataFromCloud = null;
        static List<FirmwareInformation> _firmwareInformation = null;
        public static bool HasCloudData() { return _metaDataFromCloud != null; }

        public static List<FirmwareCloudModel> GetFirmwareMetaData()
        {
            return _metaDataFromCloud;
        }

        /// <summary>
        /// Built on first call from the cached cloud metadata and kept until
        /// SaveFirmwareModelListAndWriteToCSV clears it. Returns null while no metadata has been
        /// saved, and marks every entry as not removable.
        /// </summary>
        public static List<FirmwareInformation> GetFirmwareInformationFromMeta()
        {
            if (_firmwareInformation == null && _metaDataFromCloud != null)
            {
                _firmwareInformation = new List<FirmwareInformation>();
                foreach (var meta in _metaDataFromCloud)
                {
                    _firmwareInformation.Add(new FirmwareInformation()
                    {
                        FileName = meta.FileName,
                        Version = meta.Version,
                        ReleaseNotes = meta.ReleaseNotes,
                        NotesFormat = meta.ReleaseNotesType,
                        ReleaseDate = meta.ReleaseDate,
                        Kind = meta.Kind,
                        IsRemovable = false
                    });
                }
            }
            return _firmwareInformation;
        }

        public static void SaveFirmwareModelListAndWriteToCSV(string firmwareFolder, List<FirmwareCloudModel> files)
        {
            try
            {
                // The caches are updated before the rows are built, so they change even when
                // conversion or writing then fails; any exception is swallowed.
                _metaDataFromCloud = files;
                // Clearing the derived list makes the next GetFirmwareInformationFromMeta rebuild
                // it from files.
                _firmwareInformation = null;

                var lineList = new List<List<string>>();
                foreach (var model in files)
                {
                    var line = ConvertFirmwareModelToStringArray(model).ToList<string>();
                    lineList.Add(line);
                }

                WriteStringListsToCSV(firmwareFolder, lineList);
            }
            catch
            {

            }
        }

        public static string GetFirmwareExtensionSearch(eDeviceType type)
        {
            // Takes the first table entry for the type, so Tesira gives *.tfa2 and HybridBox gives
            // *.mfa. A type absent from the table throws.
            var item = GetAllFirmwareTypes().FirstOrDefault(t => t.DeviceTypeEnum == type);
            if (item == null)
            {
                throw new Exception(String.Format("eFirmwareDeviceType type {0} not implemented in {1}", type, "GetFirmwareExtensionSearch"));
            }
            return "*." + item.Extension;
        }

        //NOTE ::: This function works only if {version}.{ext} are the only numbers in the file name. :(
        static string Legacy_FilterVersionNumber(string startingVersion)
        {
            string version = string.Empty;
            // Splits on runs of non-digits, drops empty pieces and joins the first four numbers
            // with dots. TesiraFirmware_v3.14.0.25.tfa2 yields 3, 14, 0, 25 and 2 and returns
            // 3.14.0.25. Fewer than four numbers return an empty string.
            var numbers = System.Text.RegularExpressions.Regex.Split(startingVersion, @"\D+")
                                  .Where(d => !String.IsNullOrWhiteSpace(d))
                                  .ToArray();

            //        1.5.4.1
            if(numbers.Count() >= 4)
            {
                var sb = new StringBuilder();
                for(int i = 0; i < 4; i++)
                {
                    sb.Append(numbers[i]);
                    if (i < 3) //dont append a "." after the last number
                    {
                        sb.Append(".");
                    }
                }
                version = sb.ToString();
            }
            return version;
        }

        public static string ExtractTesiraVersion(string fileName)
        {
            var version = string.Empty;
            //Matches "TesiraFirmware_v or TesiraMain_v or TesiraRecovery_v" -Plus version number"
            var reg = @"(TesiraFirmware_v|TesiraMain_v|TesiraRecovery_v)\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\.(tfa2)";
            //Replace Pattern
            var replacePattern = @"(TesiraFirmware_v|TesiraMain_v|TesiraRecovery_v)|(.tfa2)";
            if (System.Text.RegularExpressions.Regex.IsMatch(fileName, reg))
            {
                version = System.Text.RegularExpressions.Regex.Replace(fileName, replacePattern, string.Empty);
                if (fileName.Contains("TesiraMain"))
                {
                    version = version + " 1 of 2";
                }
                else if (fileName.Contains("TesiraRecovery"))
                {
                    version = version + " 2 of 2";
                }
            }
            //Return extracted version number.
            return version;
        }

        public static string ExtractDevioVersion(string fileName)
        {
            var version = string.Empty;
            //Matches "DevioCr1_v or DevioSCR_v" -Plus version number"
            var reg = @"(DevioCr1_|DevioSCR_)\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}" + "(.dfa)";
            //Replace Pattern
            var replacePattern = @"(DevioCr1_|DevioSCR_)|(.dfa)";
            if (System.Text.RegularExpressions.Regex.IsMatch(fileName, reg))
            {
                version = System.Text.RegularExpressions.Regex.Replace(fileName, replacePattern, string.Empty);
            }
            //Return extracted version number.
            return version;
        }

        public static string ExtractAtomVersion(string fileName)
        {
            var version = string.Empty;
            //Matches "atom_v - Plus version number"
            var reg = @"(atom_)\d{1,7}\.\d{1,7}\.\d{1,7}\.\d{1,7}" + @"(.deb)";
            //Replace Pattern
            var replacePattern = @"(atom_)|(.deb)";
            // Allows up to seven digits per part, so atom_10.2.300.4567.deb returns 10.2.300.4567.
            if (System.Text.RegularExpressions.Regex.IsMatch(fileName, reg))
            {
                version = System.Text.RegularExpressions.Regex.Replace(fileName, replacePattern, string.Empty);
            }
            //Return extracted version number.
            return version;
        }
        public static string ReadReleaseNotes(string releaseNotesPath)
        {
            var notes = string.Empty;
            // A blank path returns empty text; errors from File.ReadAllText reach the caller.
            if(!string.IsNullOrWhiteSpace(releaseNotesPath))
                notes =  File.ReadAllText(releaseNotesPath);
            return notes;
        }


        public static void FigureDefaultFirmwareInformation(FirmwareCloudModel model)
        {
            if(string.IsNullOrWhiteSpace(model.FileName))
            {
                model.FileName = "TesiraFirmware_v" + model.Version + FirmwareHelper.GetFirmwareExtensionSearch(FirmwareHelper.GetFirmwareDeviceType(model)).Substring(1);
            }
            if(string.IsNullOrWhiteSpace(model.ReleaseName))
            {
                // Runs after the file name is settled, so a generated file name also shapes the
                // default release name.
                model.ReleaseName = GetDefaultReleaseNotesName(model.FileName);
            }
        }

        //SHOULD ONLY BE USED BY FIRMWARE WHILE SCANNING!
        public static eDeviceType GetFirmwareDeviceType(FirmwareCloudModel model)
        {

            // Only these three kinds are recognised; HybridBox is never returned, and a blank or
            // unknown Kind throws.
            if (model.IsTesiraFile)
                return eDeviceType.Tesira;
            if (model.IsDevioFile)
                return eDeviceType.Devio;
            if (model.IsAtomFile)
                return eDeviceType.Atom;

            throw new Exception("Unhandled firmware device type in GetFirmwareDeviceType");
        }

        public static string GetDefaultReleaseNotesName(string firmwarePath)
        {
            // ChangeExtension replaces only the last extension: TesiraFirmware_v3.14.0.25.tfa2
            // becomes TesiraFirmware_v3.14.0.25.ReleaseNotes.txt, and a name with no extension
            // just gains .ReleaseNotes.txt.
            return Path.ChangeExtension(firmwarePath, "ReleaseNotes.txt");
        }

        public static string GetReleaseDateFromNotes(string releaseNotes)
        {
            var releaseDate = string.Empty;

            var releasedNote = "Released ";
            // Only the first "Released " is used, matched case-sensitively.
            var startReleaseNote = releaseNotes.IndexOf(releasedNote);
            if (startReleaseNote > -1)
            {
                var remaining = releaseNotes.Substring(startReleaseNote + releasedNote.Length);
                //expecting a month followed by the year, e.g. "September 2019 - Firmware 1.9.0.24"
                var releaseMonth = ReadWord(ref remaining, true);
                int releaseYear;
                // The word must equal an eMonths member name exactly, and the next four characters
                // must parse as an integer. Fewer than four characters after the month make
                // Substring throw.
                if (Enum.IsDefined(typeof(eMonths), releaseMonth) && int.TryParse(remaining.Substring(0, 4), out releaseYear))
                {
                    releaseDate = string.Format("{0} {1}", releaseMonth, releaseYear);
                }
            }
            return releaseDate;
        }

        public static string ReadWord(ref string text, bool removeWord)
        {
            var result = string.Empty;
            // Null or whitespace-only text returns empty and is left unchanged.
            if (!string.IsNullOrWhiteSpace(text))
            {
                // Splits at the first space: "March 2020" returns March and, with removeWord,
                // leaves 2020 in text. Text without a space is returned whole and, with
                // removeWord, cleared.
                int spaceFound = text.IndexOf(" ");
                if (spaceFound == -1)
                {
                    result = text;
                    if(removeWord)
                        text = string.Empty;
                }
                else
                {
                    result = text.Substring(0, spaceFound);
                    if(removeWord)
                        text = text.Substring(spaceFound + 1);
                }
            }

            return result;
        }

        public static void MoveTesiraFilesToTesiraFolder(string firmwareFolder, string tesiraFolder)
        {
            var firmwareSearch = GetFirmwareExtensionSearch(eDeviceType.Tesira);

            // Only files matching the first Tesira pattern, *.tfa2, are found. Each file is moved
            // first, and then its release notes file follows it if one exists.
            foreach (var file in Directory.EnumerateFiles(firmwareFolder, firmwareSearch))
            {
                MoveToFolderAndDelete(file, tesiraFolder);
                //now move release notes if we have them
                var notes = GetDefaultReleaseNotesName(file);
                if (File.Exists(notes))
                {
                    MoveToFolderAndDelete(notes, tesiraFolder);
                }
            }
        }

        public static void MoveToFolderAndDelete(string fileFrom, string pathTo)
        {
            var moveTo = string.Empty;
            try
            {
                var fileName = Path.GetFileName(fileFrom);
                moveTo = Path.Combine(pathTo, fileName);
                // File.Move does not overwrite, so an existing destination raises IOException. In
                // that case the source is deleted and the destination kept; any other failure is
                // ignored.
                File.Move(fileFrom, moveTo);
            }
            catch (IOException)
            {
                // The move fails when the destination exists, whatever the system's message says.
                if (File.Exists(moveTo))
                {
                    //the file is already in the destination, remove the source
                    DeleteProtectedFile(fileFrom);
                }
            }
            catch (Exception)
            {
            }
        }
    }//class
}//namespace
