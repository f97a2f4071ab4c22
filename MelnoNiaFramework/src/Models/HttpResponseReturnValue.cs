/*
 * Collects an HTTP status, a message and an error list across several steps, and Success means the
 * status is exactly OK. Merging a server error replaces any status that is not already 500. Any
 * other status replaces the current one only while it is OK, so the first failure stays until a
 * 500 arrives. Every non-blank merged message also enters Errors once. A fresh value starts at
 * BadRequest, so merging OK into it leaves it BadRequest.
 */
using System.Collections.Generic;
using System.Net;

namespace MelnoNia.Framework.Models
{
    public class HttpResponseReturnValue
    {
        public HttpStatusCode ResponseCode { get; set; } = HttpStatusCode.BadRequest;
        public string ResponseMessage { get; set; } = string.Empty;
        virtual public List<string> Errors { get; set; } = new List<string>();
        virtual public bool Success => ResponseCode == HttpStatusCode.OK;
        public void Merge(HttpResponseReturnValue value)
        {
            // The value must not be null, since its members are read directly.
            Merge(value.ResponseCode, value.ResponseMessage, value.Errors);
        }

        public void Merge(HttpStatusCode status, string responseMessage, List<string> errors = null)
        {
            // Only take status or errors if we are erroring
            if (status == HttpStatusCode.InternalServerError && ResponseCode != HttpStatusCode.InternalServerError)
            {
                ResponseCode = status;
                ResponseMessage = responseMessage;
            }
            else if (ResponseCode == HttpStatusCode.OK)
            {
                // Example: current OK plus incoming NotFound with message missing gives NotFound
                // and missing. A later BadRequest leaves NotFound in place, while a later
                // InternalServerError replaces it.
                ResponseCode = status;
                ResponseMessage = responseMessage;
            }
            if (errors != null)
            {
                Errors.AddRange(errors);
            }

            if(!string.IsNullOrWhiteSpace(responseMessage))
            {
                if (!Errors.Contains(responseMessage))
                {
                    Errors.Add(responseMessage);
                }
            }
        }

        public void Merge(string responseMessage)
        {
            Merge(HttpStatusCode.BadRequest, responseMessage);
        }
    }

    public class HttpResponseReturnValue<T> : HttpResponseReturnValue
    {
        public HttpResponseReturnValue() { }

        public HttpResponseReturnValue(T t)
        {
            Value = t;
        }
        public T Value { get; set; }
    }
}
