/*
 * Keeps a request's string parameters and object runtime data in two private dictionaries that are
 * reached only through these methods. A lookup of a missing name gives an empty string or null
 * rather than throwing. A setter returns false and stores nothing when the name is empty or the
 * value is empty or null.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Messaging
{
    public class Request
    {
        private Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();
        private Dictionary<string, object> RuntimeData { get; } = new Dictionary<string, object>();

        /// <summary>
        /// True only for the exact lowercase text true; a missing flag reads as empty, so false.
        /// </summary>
        public bool IsBad => GetParameter("RequestIsBad") == "true";

        /// <summary>
        /// The name must not be null, since Dictionary.ContainsKey throws on a null key.
        /// </summary>
        public string GetParameter(string name)
        {
            string result = string.Empty;

            if (Parameters.ContainsKey(name))
            {
                result = Parameters[name];
            }

            return result;
        }

        public bool SetParameter(string name, string value)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
            {
                return false;
            }

            // A repeated name overwrites the earlier value instead of throwing.
            Parameters[name] = value;
            return true;
        }

        public object GetRuntimeData(string name)
        {
            object result = null;

            if (RuntimeData.ContainsKey(name))
            {
                result = RuntimeData[name];
            }

            return result;
        }

        public bool SetRuntimeData(string name, object value)
        {
            if (string.IsNullOrEmpty(name) || value == null)
            {
                return false;
            }

            RuntimeData[name] = value;

            return true;
        }
    }
}
