namespace Solstice.Common
{
    /// <summary>
    /// Member names are used as folder names, so renaming a member changes the folder looked up.
    /// </summary>
    public enum eFirmwareFolderNames
    {
        Tesira,
        Devio,
        Atom,
        Modena
    }

    /// <summary>
    /// Lower-case names match file extensions as written, so renaming one changes which files
    /// match.
    /// </summary>
    public enum eFirmwareFolderExtensions
    {
        tfa,
        tfa2,
        dfa,
        deb,
        mfa
    }
    public enum eDeviceType
    {
        Tesira,
        Devio,
        Atom,
        Workhorse,
        WorkhorseP,
        WorkhorseA,
        HybridBox
    }

    /// <summary>
    /// How the release notes of a firmware file are written.
    /// </summary>
    public enum eReleaseNotesType
    {
        Text
    }

    /// <summary>
    /// The columns of FirmwareInfo.csv, in the order they are written and read.
    /// </summary>
    public enum eFirmwareUpdateColumns
    {
        FileName,
        Version,
        ReleaseDate,
        ReleaseName,
        DateDownloaded,
        NotesType,
        BlobReference,
        FirmwareId,
        FilePath,
        ReleaseNotes,
        Kind,
        LastUploadDate,
        Deprecated
    }

    /// <summary>
    /// Month names as release notes write them, e.g. "Released September 2019".
    /// </summary>
    public enum eMonths
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
