/*
 * Declares two enums: the ways a resource can be looked up and the file extensions a resource may
 * have.
 */
namespace MelnoNia.Framework.Utility
{
    public enum eResourceFinder
    {
        findExact,
        findLibrary,
        findAny,
        findAssembly,
        findAssemblyMatch,
    }

    public enum eResourceExtension
    {
        json,
        txt,
        resx,
        bin,
    };
}
