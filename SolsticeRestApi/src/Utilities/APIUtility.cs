/*
 * Builds JSON results: a serialized "ok" string, or a tuple of a success flag, a status code, a
 * JSON body and an empty string dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SolsticeRestApi.Utilities
{
    public static class APIUtility
    {
        public static string AskManagerToDoWorkSuccess()
        {
            // Serializing a string keeps its quotes, so the result is the JSON text "ok" with
            // quotes.
            var returnMessage = JsonConvert.SerializeObject("ok", Formatting.Indented);
            return returnMessage;
        }

        public static (bool, int, string, Dictionary<string, string>) AskManagerToDoWorkSuccess(object data)
        {
            var returnMessage = JsonConvert.SerializeObject(data, Formatting.Indented);
            // Success always uses status 200, and the dictionary starts empty.
            return (true, 200, returnMessage, new Dictionary<string, string>());
        }

        public static (bool, int, string, Dictionary<string, string>) AskManagerToDoWorkFailure(int code)
        {
            // Failure carries the caller's code with an empty body.
            return (false, code, string.Empty, new Dictionary<string, string>());
        }
    }
}
