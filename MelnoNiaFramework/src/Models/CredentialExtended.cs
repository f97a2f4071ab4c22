/*
 * Adds an ordered list of named fields and a key to user-name and password credentials, with
 * extension lookups over such lists. The list may hold repeated names, and lookups scan from the
 * start and stop at the first match. The generic lookup casts the found object to the requested
 * type and reports false when the cast fails or the result is null.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Models
{
    public class CredentialExtended : CredentialsModel
    {
        public CredentialExtended() : base() { }
        
        public List<KeyValuePair<string, object>> Fields { get; } = new List<KeyValuePair<string, object>>();

        public string Key { get; set; }
    }


    public static class CredentialsExtendedExtensions
    {
        public static bool TryGetValue(this List<KeyValuePair<string, object>> kvpList, string key, out object value)
        {
            bool result = false;
            value = null;

            foreach(var kvp in kvpList)
            {
                // String == compares ordinally and case-sensitively, so Name does not match name.
                if (kvp.Key == key) 
                {
                    result = true;
                    value = kvp.Value;
                    break;
                }
            }

            return result;
        }
        public static bool TryGetValue<T>(this List<KeyValuePair<string, object>> kvpList, string key, out T value)
        {
            value = default(T);
            bool result = kvpList.TryGetValue(key, out object objValue);
            if (result)
            {
                try
                {
                    // This is a direct cast, so a boxed int requested as long throws, is caught,
                    // and yields false.
                    value = (T)objValue;
                    result = value != null;
                }
                catch
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
