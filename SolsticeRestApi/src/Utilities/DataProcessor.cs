/*
 * Holds JSON helpers. One reindents a JSON string. Another splits a long string into fixed-size
 * chunks, only in builds that define DEBUG. A third copies string and string-list values from a
 * JObject onto a typed object's properties, matching names case-insensitively.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace SolsticeRestApi.Utilities
{
    class DataProcessor
    {
        public static string GetReadableJson(string message)
        {
            // Parsing and then serializing again reformats the text with indentation; invalid JSON
            // throws here.
            var parsedJson = JsonConvert.DeserializeObject(message);
            return JsonConvert.SerializeObject(parsedJson, Formatting.Indented);
        }

        /// <summary>
        /// Calls to this method, with their argument expressions, are removed from builds that do
        /// not define DEBUG.
        /// </summary>
        [Conditional(conditionString: "DEBUG")]
        public static void OutputLongString(string message)
        {
            var maxChunkSize = 32768;
            foreach (string chunk in ChunkUpLongString(message, maxChunkSize))
            {
            }
        }

        static IEnumerable<string> ChunkUpLongString(string str, int maxChunkSize)
        {
            // Example: a string of 70000 characters with size 32768 yields chunks of 32768, 32768
            // and 4464; an empty string yields none.
            for (int i = 0; i < str.Length; i += maxChunkSize)
            {
                yield return str.Substring(i, Math.Min(maxChunkSize, str.Length - i));
            }
        }

        public static void CastJObjectToClassStringProperties<T>(JObject jobject, T t)
        {
            // Properties come from T, the compile-time type, so extra properties of a derived
            // object passed in are not matched.
            var classProperties = typeof(T).GetProperties();

            foreach (JProperty jProperty in jobject.Properties())
            {
                // Names are lowercased before they are compared, so a JSON "userName" matches the
                // property UserName; if two properties differ only by case, the first one wins.
                var property = classProperties.FirstOrDefault(p => p.Name.ToLower().Equals(jProperty.Name.ToLower()));
                if (property != null)
                {
                    // Only string and List<string> properties are set; other types are skipped,
                    // and properties missing from the JSON keep their current values.
                    if (property.PropertyType == typeof(string))
                    {
                        // A JSON string yields its text without quotes; any other value, such as a
                        // number or a nested object, yields its JSON text.
                        var stringVal = jProperty.Value.ToString();
                        property.SetValue(t, stringVal);
                    }
                    else if (property.PropertyType == typeof(List<string>))
                    {
                        // Values<string> converts each array element to a string before the list
                        // is built.
                        var jArray = jobject[jProperty.Name].Values<string>();
                        List<string> listVal = jArray.ToList<string>();
                        property.SetValue(t, listVal);
                    }
                }
            }
        }
    }
}
