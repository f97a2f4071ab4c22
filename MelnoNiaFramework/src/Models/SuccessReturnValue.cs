/*
 * Tracks an outcome code, the latest message and an error list, starting at error unless a code is
 * given; Success holds only for ok. Each Set records a non-blank message once and takes the new
 * code and message. Once the code is critical, it and its message stay. The result-taking overload
 * applies the other result's code and message, then adds its errors and removes duplicates.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelnoNia.Framework.Models
{
    public class SuccessReturnValue
    {
        public eSuccessReturnValue ResponseCode { get; set; } = eSuccessReturnValue.error;
        public string ResponseMessage { get; set; } = string.Empty;
        virtual public List<string> Errors { get; set; } = new List<string>();

        public SuccessReturnValue() { }
        public SuccessReturnValue(eSuccessReturnValue defaultValue) 
        {
            ResponseCode = defaultValue;
        }

        public virtual bool Success => (ResponseCode == eSuccessReturnValue.ok);

        public void Set(eSuccessReturnValue code, string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                if (!Errors.Contains(message))
                {
                    Errors.Add(message);
                }
            }

            // Once a critical error is reached, we stick with the results of that crit (we dont allow a latter minor or medium error to suppress the critical result
            if (ResponseCode != eSuccessReturnValue.critical)
            {
                // Example: error then ok gives ok, since only critical resists a change. Critical
                // then ok stays critical, though the ok message still joins Errors.
                ResponseCode = code;
                ResponseMessage = message;
            }
        }

        public void Set(SuccessReturnValue result)
        {
            Set(result.ResponseCode, result.ResponseMessage);
            Errors.AddRange(result.Errors);
            // Distinct keeps the order of first occurrences, and ToList replaces Errors with a new
            // list.
            Errors = Errors.Distinct().ToList();
        }

    }

    public class SuccessReturnValue<T> : SuccessReturnValue
    {
        public T Value { get; set; }
        public SuccessReturnValue() : base() { }
        public SuccessReturnValue(eSuccessReturnValue defaultValue, T t) : base(defaultValue)
        {
            Value = t;
        }

        public SuccessReturnValue(eSuccessReturnValue defaultValue) : base(defaultValue)
        {
        }

    }
}
