/*
 * Accumulates a success flag, user messages and detail lines. Success starts true, and Merge turns
 * it false once any merged value has failed, never back to true. ResponseMessage is the first user
 * message, or empty when there are none. The generic subclass adds a typed payload.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Models
{
    public class ReturnValue
    {
        virtual public bool Success { get; set; } = true;
        virtual public List<string> UserMessages { get; set; } = new List<string>();
        virtual public string ResponseMessage { get
            {
                string result = string.Empty;
                if (UserMessages.Count > 0)
                {
                    result = UserMessages[0];
                }

                return result;
            }
        }
        virtual public List<string> Details { get; set; } = new List<string>();

        public void Merge(ReturnValue value)
        {
            if ((!value.Success) && Success)
            {
                Success = false;
            }

            // Lists append in merge order with duplicates kept: merging a into a gives a, a.
            UserMessages.AddRange(value.UserMessages);
            Details.AddRange(value.Details);
        }
    }

    public class ReturnValue<T> : ReturnValue
    {
        public ReturnValue() : base() { }
        public ReturnValue(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
