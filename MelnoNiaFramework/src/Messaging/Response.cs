/*
 * Pairs a Request with two public dictionaries, Result and Data, that callers fill directly.
 * GetResult and GetData return null when a name is absent, so a missing entry and a stored null
 * look the same.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Messaging
{
    public class Response
    {
        public Response(Request request)
        {
            Request = request;
        }

        public Dictionary<string, object> Result { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> Data { get; } = new Dictionary<string, object>();

        public Request Request { get; }

        public object GetResult(string name)
        {
            object result = null;

            if (Result.ContainsKey(name))
            {
                result = Result[name];
            }

            return result;
        }
        public object GetData(string name)
        {
            object result = null;

            if (Data.ContainsKey(name))
            {
                result = Data[name];
            }

            return result;
        }
    }
}
