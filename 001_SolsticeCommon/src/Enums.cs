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
}
