/*
 * Converts objects to and from JSON text with Json.NET, turning every error into an empty string
 * or default(T) instead of an exception. Two extra helpers reformat JSON with indentation and, in
 * DEBUG builds, write it out in chunks to the console or the debug output.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace MelnoNia.Framework.Data
{
    public class JsonDataSerializer<T> : Serializer<T>
    {
        public override string Serialize(T data)
        {
            // Null input and any serialization failure both give string.Empty, so callers cannot
            // tell them apart.
            var dataValue = string.Empty;
            if (data != null)
            {
                try
                {
                    dataValue = JsonConvert.SerializeObject(data);
                }
                catch (JsonSerializationException)
                {
                    dataValue = string.Empty;
                }
                catch (Exception)
                {
                    dataValue = string.Empty;
                }
            }

            return dataValue;
        }
        public override T Deserialize(string data)
        {
            T returnValue = default(T);
            // Null text gives default(T) without calling Json.NET; for reference types, such as
            // the dictionaries in the tests, that is null.
            if (data != null)
            {
                try
                {
                    returnValue = JsonConvert.DeserializeObject<T>(data);
                }
                catch (JsonSerializationException)
                {
                    returnValue = default(T);
                }
                catch (Exception)
                {
                    returnValue = default(T);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// This method has no catch, unlike Serialize and Deserialize, so invalid JSON throws from
        /// DeserializeObject. Valid text is parsed to an untyped object and written back indented.
        /// </summary>
        public string GetReadableJson(string message)
        {
            string readableMsg = string.Empty;
            if (!string.IsNullOrEmpty(message))
            {
                var parsedJson = JsonConvert.DeserializeObject(message);
                readableMsg = JsonConvert.SerializeObject(parsedJson, Formatting.Indented);
            }

            return readableMsg;
        }
        /// <summary>
        /// The Conditional attribute removes calls to this method from callers compiled without
        /// DEBUG defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void DumpJsonData(string jsonMessage, bool dumpToConsole = false)
        {
            // a non-empty jsonMessage is written to the console, or else to the debugger
            if (!String.IsNullOrEmpty(jsonMessage))
            {
                // convert it to readable format.
                var response = GetReadableJson(jsonMessage);

                // split it up so it isn't bigger than the debugger limit.
                int maxSize = 32768;
                // Example: 70000 characters give chunks of 32768, 32768 and 4464.
                foreach (var chunk in ChunkUpLongString(response, maxSize))
                {
                    if (dumpToConsole)
                    {
                        Console.WriteLine(chunk);
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine(chunk);
                    }
                }
            }
        }
        private static IEnumerable<string> ChunkUpLongString(string str, int maxChunkSize)
        {
            // The last chunk is cut to the remaining length so Substring never runs past the end;
            // an empty string yields no chunks.
            for (int i = 0; i < str.Length; i += maxChunkSize)
                yield return str.Substring(i, Math.Min(maxChunkSize, str.Length - i));
        }
    }
}
