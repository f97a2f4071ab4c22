/*
 * Defines a settable key and untyped value pair, plus extension lookups over a list of such pairs.
 * Both lookups take the first entry whose key equals the given one, compared case-sensitively, and
 * return an empty string or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelnoNia.Framework.Models
{
    public class KeyValue
    {
        public KeyValue() { }

        public KeyValue(string key, object value)
        { 
            Key = key;
            Value = value;
        }

        public KeyValue(KeyValue pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }

        public string Key { get; set; }

        public object Value { get; set; }
    }

    public static class KeyValueExtensions
    {
        public static string GetValueString(this List<KeyValue> list, string key)
        {
            // Every entry scanned before a match needs a non-null Key, since Equals is called on
            // it.
            KeyValue keyValue = list.FirstOrDefault(l => l.Key.Equals(key));
            if (keyValue != null)
            {
                // Interpolation renders a null Value as an empty string, so a found null reads
                // like a missing key.
                return $"{keyValue.Value}";
            }

            return string.Empty;
        }

        public static object GetValue(this List<KeyValue> list, string key)
        {
            KeyValue keyValue = list.FirstOrDefault(l => l.Key.Equals(key));
            if (keyValue != null)
            {
                return keyValue.Value;
            }

            return null;
        }
    }
}
