namespace MelnoNia.Framework.Utility;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

/// <summary>
/// Helpers for loading embedded solution resources:
/// </summary>
public static class ResourceHelper
{
    /// <summary>
    /// The base assembly for the project we're in.
    /// </summary>
    public static readonly Assembly AssemblyType = typeof(ResourceHelper).Assembly;
    
    /// <summary>
    /// The version of the assembly...
    /// </summary>
    public static readonly System.Version? Version = AssemblyType.GetName().Version;

    /// <summary>
    /// Retrieve the string value from the resx file
    /// (in this assembly). Filename should be the
    /// base name of the file WITHOUT the extension.
    /// </summary>
    /// <param name="fileName">The base filename.</param>
    /// <param name="key">The key for the value.</param>
    /// <returns>The string or null.</returns>
    public static string? GetRESXValue(string fileName, string key)
    {
        // Assembly.GetExecutingAssembly here is always this helper library, not the caller, so
        // this overload only searches this library's resources.
        return GetRESXValue(Assembly.GetExecutingAssembly(), fileName, key);
    }

    /// <summary>
    /// Retrieve the string value from the resx file
    /// (in the named assembly). Filename should be the
    /// base name of the file WITHOUT the extension.
    /// </summary>
    /// <param name="assemblyName">The assembly for the file.</param>
    /// <param name="fileName">The resx file base name (no extension).</param>
    /// <param name="key">The name of the value.</param>
    /// <returns>The value or null.</returns>
    public static string? GetRESXValue(string assemblyName, string fileName, string key)
    {
        // This uses Assembly.Load instead...
        return GetRESXValue(Assembly.Load(assemblyName), fileName, key);
    }

    /// <summary>
    /// Retrieve the string value from the resx file
    /// (in the named assembly). Filename should be the
    /// base name of the file WITHOUT the extension.
    /// </summary>
    /// <param name="assembly">The assembly name.</param>
    /// <param name="fileName">The resx file base name (no extension).</param>
    /// <param name="key">The name of the value.</param>
    /// <returns>The value or null.</returns>
    public static string? GetRESXValue(Assembly assembly, string fileName, string key)
    {
        // A null manager means no matching .resources name was found; that case returns null
        // rather than throwing.
        ResourceManager? resourceManager = GetResourceManager(assembly, fileName);
        if (resourceManager != null)
        {
            // ResourceManager.GetString uses the current UI culture and returns null for a key
            // that is absent.
            return resourceManager.GetString(key);
        }

        return null;
    }

    /// <summary>
    /// Given the name, locate the RESX file by searching.
    /// </summary>
    /// <param name="assembly">The assembly to search.</param>
    /// <param name="name">The resx file basename.</param>
    /// <returns>The name of the resx file.</returns>
    private static string? GetRESXName(ref Assembly assembly, string name)
    {
        // findAny searches the given assembly first and then this library, and it can replace the
        // assembly through the ref argument, so the manager must be built against the updated
        // value.
        var fullName = GetEmbeddedResourceNameAndAssembly(name, 
            ref assembly, 
            eResourceFinder.findAny, 
            eResourceExtension.resx);
        
        // The manifest name ends in ".resources" but ResourceManager wants the base name, so
        // "X.Strings.resources" becomes "X.Strings".
        if (fullName != null && fullName.EndsWith(".resources"))
        {
            return RemoveLast(fullName, ".resources");
        }

        return null;
    }

    /// <summary>
    /// This will remove a string from the end of the text.
    /// </summary>
    /// <param name="text">Some text to lose an ending.</param>
    /// <param name="textToRemove">The word to remove it.</param>
    /// <returns>The complete text.</returns>
    private static string RemoveLast(this string text, string textToRemove)
    {
        if (text.EndsWith(textToRemove))
        {
            return RemoveLast(text, textToRemove.Length);
        }

        return text;
    }

    /// <summary>
    /// Removes the last few characters...
    /// </summary>
    /// <param name="num">The number of characters to remove.</param>
    private static string RemoveLast(this string text, int num)
    {
        // This assumes num is no larger than the text length; a larger value makes Substring
        // throw.
        return text.Substring(0, text.Length - num);
    }

    /// <summary>
    /// This will create a resource manager given a name
    /// to a resource base element (i.e. yurgle)
    /// </summary>
    /// <param name="assembly">The assembly to search.</param>
    /// <param name="name">The name of the file whose resource manager
    /// we wish to fetch. It is assumed to be a ".resx" file.</param>
    /// <returns>A resource manager or null.</returns>
    private static System.Resources.ResourceManager? GetResourceManager(Assembly assembly, string name)
    {
        // The ref call may switch the assembly to this library, and the ResourceManager below is
        // created on that switched assembly.
        string? resourceName = GetRESXName(ref assembly, name);
        if (! string.IsNullOrWhiteSpace(resourceName))
        {
            return new System.Resources.ResourceManager(resourceName, assembly);
        }

        return null;
    }

    /// <summary>
    /// Retrieves the ResourceSet for a given .resx file.
    /// </summary>
    /// <param name="assembly">The assembly to search for the file.</param>
    /// <param name="fileName">The base file name.</param>
    /// <returns>The resource set or null.</returns>
    public static ResourceSet? GetRESXResourceSet(Assembly assembly, string fileName)
    {
        System.Resources.ResourceManager? rm = GetResourceManager(assembly, fileName);

        if (rm != null)
        {
            // The two true arguments create the set if needed and fall back to parent cultures, so
            // a neutral resx still supplies values for a specific UI culture.
            return rm.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true);
        }

        return null;
    }

    /// <summary>
    /// Retrieves the ResourceSet as a dict for a given .resx file.
    /// </summary>
    /// <param name="assembly">The assembly to search for the file.</param>
    /// <param name="fileName">The base file name.</param>
    /// <returns>The resource set or null.</returns>
    public static Dictionary<string, string>? GetRESXDict(Assembly assembly, string fileName)
    {
        ResourceSet? resourceSet = GetRESXResourceSet(assembly, fileName);
        if (resourceSet != null)
        {
            var ret = new Dictionary<string, string>();
            foreach (System.Collections.DictionaryEntry entry in resourceSet)
            {
                // Keys in a resource set are unique, so Add does not collide, but a null value
                // would make ToString throw.
                ret.Add(entry.Key.ToString(),  entry.Value.ToString());
            }

            return ret;
        }

        return null;
    }

    /// <summary>
    /// Retrieve the contents of a resource
    /// as a string. This defaults to searching
    /// the calling assembly.
    /// </summary>
    /// <param name="resourceName">The resource nanme.</param>
    public static string? GetEmbeddedResourceToString(string resourceName)
    {
        // GetCallingAssembly is read here because it names the assembly that called this public
        // method. If the JIT inlines this wrapper, it can report a different assembly.
        return GetEmbeddedResourceToString(resourceName, Assembly.GetCallingAssembly(), eResourceFinder.findAny);
    }

    /// <summary>
    /// Retrieve the contents of a text resource as a string.
    /// </summary>
    /// <param name="resourceName">The resource name.</param>
    /// <param name="finder">How to search.</param>
    public static string? GetEmbeddedResourceToString(string resourceName, eResourceFinder finder)
    {
        return GetEmbeddedResourceToString(resourceName, Assembly.GetCallingAssembly(), finder);
    }

    /// <summary>
    /// Retrieve the contents of a resource
    /// as a string.
    /// </summary>
    /// <param name="resourceName">The resource nanme.</param>
    /// <param name="finder">How to search: default for any.</param>
    public static string? GetEmbeddedResourceToString(string resourceName, Assembly? assembly, eResourceFinder finder)
    {
        if (assembly == null)
        {
            // At this depth GetCallingAssembly refers to whatever called this method, which may be
            // one of this class's own overloads rather than user code.
            assembly = Assembly.GetCallingAssembly();
        }
        
        // The txt extension mode requires the name to end in .json or .txt, and it throws
        // otherwise instead of returning null.
        string? fullResourceName = GetEmbeddedResourceNameAndAssembly(resourceName, ref assembly,
            finder, eResourceExtension.txt);
        return GetEmbeddedResourceInternal(fullResourceName, assembly);
    }

    /// <summary>
    /// Internal function executed after looking up - if it doesn't exist, it returns null.
    /// </summary>
    /// <param name="resourceName">The name of the resource.</param>
    /// <param name="assembly">The containing assembly.</param>
    private static string? GetEmbeddedResourceInternal(string? resourceName, Assembly? assembly)
    {
        if (resourceName != null)
        {
            using System.IO.Stream? stream = assembly.GetManifestResourceStream(resourceName);

            if (stream == null)
            {
                // The list of names is fetched but never used; the method returns null when the
                // stream is missing.
                string[] manifestResourceNames = assembly.GetManifestResourceNames();
                return null;
            }

            using System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            return sr.ReadToEnd();
        }

        return null;
    }

    /// <summary>
    /// Retrieves an embedded resource as a bytes.
    /// </summary>
    /// <param name="resourceName">The resource name.</param>
    /// <param name="assembly">The assembly to search.</param>
    /// <param name="finder">How to find it.</param>
    /// <returns>The bytes or null.</returns>
    public static byte[]? GetEmbeddedResourceAsBytes(string resourceName, ref Assembly assembly,
        eResourceFinder finder)
    {
        string? fullResourceName = GetEmbeddedResourceNameAndAssembly(resourceName, ref assembly,
            finder, eResourceExtension.bin);
        if (string.IsNullOrWhiteSpace(fullResourceName))
        {
            return null;
        }

        using System.IO.Stream? stream = assembly.GetManifestResourceStream(fullResourceName);
        if (stream == null)
        {
            return null;
        }
        // This reads the whole stream in one call sized to its Length, which works for manifest
        // resource streams whose length is known.
        byte[] ret = new byte[stream.Length];
        stream.Read(ret, 0, ret.Length);
        return ret;
    }

    /// <summary>
    /// Minor mods to make things legible.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <param name="resourceName">The throw away field for the resource.</param>
    /// <returns>A formatted text.</returns>
    private static string FormatResourceName(Assembly assembly, string resourceName)
    {
        
        string ret = FormatResourceName(resourceName);
        // The assembly's simple name plus a dot matches the default root namespace prefix the
        // build gives embedded resources, e.g. "App" + "data.txt" gives "App.data.txt".
        string dot = assembly.GetName().Name + ".";
        if (! ret.StartsWith(dot))
        {
            ret = dot + ret;
        }
        
        return ret;
    }

    /// <summary>
    /// Minor mods to make things legible.
    /// </summary>
    /// <param name="resourceName">The throw away field for the resource.</param>
    /// <returns>A formatted text.</returns>
    private static string FormatResourceName(string resourceName)
    {
        // Folder separators become dots and spaces become underscores, which is how folder paths
        // appear in manifest resource names, e.g. "my dir/a.txt" becomes "my_dir.a.txt".
        return resourceName.Replace(" ", "_")
            .Replace("\\", ".")
            .Replace("/", ".");
    }

    /// <summary>
    /// Pass in a thrown away resourceName, it gets fixed, rewritten.
    /// It finds the compiled resource given the given resourceName and assembly
    /// by looking for an exact match or refitting the name to include the
    /// assembly name.
    /// </summary>
    /// <param name="resourceName">The throw away field for the resource.</param>
    /// <param name="assembly">The assembly.</param>
    /// <param name="finder">Find with the given assembly or any?</param>
    /// <returns>A handle to the file or null.</returns>
    public static string? GetEmbeddedResourceNameAndAssembly(string resourceName, ref Assembly? assembly,
        eResourceFinder finder, 
        eResourceExtension ext)
    {
        // The name is trimmed; the search below compares it lowercased against lowercased
        // manifest names, while findAssembly keeps its case for the exact manifest name.
        resourceName = AdjustExtension(resourceName.Trim(), ext);
        if (assembly == null)
        {
            assembly = Assembly.GetCallingAssembly();
        }

        string? fullResourceName = null;
        switch (finder)
        {
            case eResourceFinder.findAssembly:
                // findAssembly does not check that the resource exists; it only builds the
                // expected name, so a missing resource appears later as a null stream.
                fullResourceName = FormatResourceName(assembly, resourceName);
                break;
            case eResourceFinder.findLibrary:
            case eResourceFinder.findAssemblyMatch:
            case eResourceFinder.findAny:
            {
                string lowerName = FormatResourceName(resourceName.ToLower());
                if ((finder == eResourceFinder.findAssemblyMatch) || (finder == eResourceFinder.findAny))
                {
                    // The match must start at a dot or the name's start, so "a.txt" does not match
                    // "data.txt".
                    fullResourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => ("." + n.ToLower()).EndsWith("." + lowerName));
                }
                if (fullResourceName == null)
                {
                    if ((finder == eResourceFinder.findLibrary) || (finder == eResourceFinder.findAny))
                    {
                        // GetExecutingAssembly here is this helper library, which serves as the
                        // fallback store of shared resources.
                        var library = Assembly.GetExecutingAssembly();
                        fullResourceName = library.GetManifestResourceNames().FirstOrDefault(n => ("." + n.ToLower()).EndsWith("." + lowerName));
                        if (fullResourceName != null)
                        {
                            // The ref assembly is swapped only when the library holds the match,
                            // so callers open the stream from the right assembly.
                            assembly = library;
                        }
                    }
                }

                break;
            }

            default:
                throw new Exception($"GetEmbeddedResource - unhandled finder: {finder}");
        }
        return fullResourceName;
    }

    /// <summary>
    /// Fix the extension of the file name: add or swap the extension to match ext.
    /// </summary>
    /// <param name="resourceName">The resource name.</param>
    /// <param name="ext">The required extension.</param>
    /// <returns>The fixed name.</returns>
    private static string AdjustExtension(string resourceName, eResourceExtension ext)
    {
        switch (ext)
        {
            case eResourceExtension.txt:
                if (! resourceName.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && ! resourceName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("AdjustExtension - invalid extension on : " + resourceName);
                }
                break;
            case eResourceExtension.bin:
                // Binary resources keep whatever extension they have.
                break;
            case eResourceExtension.resx:  
                if (resourceName.EndsWith(".resx", StringComparison.OrdinalIgnoreCase))
                {
                    // Length - 4 keeps the dot, so "strings.resx" becomes "strings.resources".
                    resourceName = resourceName.Substring(0, resourceName.Length - 4) + "resources";
                }
                // A name that gives no extension also gets ".resources", e.g. "strings" becomes
                // "strings.resources".
                if ((ext == eResourceExtension.resx) && (! resourceName.EndsWith(".resources", StringComparison.OrdinalIgnoreCase)))
                {
                    resourceName = resourceName + ".resources";
                }
                break;
            default:
                throw new Exception($"AdjustExtension - unhandled extension: {ext}");
        }

        return resourceName;
    }
}
