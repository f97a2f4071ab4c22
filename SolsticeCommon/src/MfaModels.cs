/*
 * Models for multi-factor authentication: the method list returned with a primary method, a
 * must-use flag, and a display form pairing a method type with a masked copy of its target.
 */
namespace Solstice.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    #region MFA responses
    /// <summary>
    /// This is the actual response from the MFA get api
    /// </summary>
    public class GetMfaFormatsModel
    {
        public string PrimaryMethod { get; set; }
        /// <summary>
        /// Get-only, so the list always exists and is filled by adding to it.
        /// </summary>
        public List<MfaMethodModel> Methods { get; } = new List<MfaMethodModel>();
    }

    public class MfaMethodModel
    {
        public string MfaType { get; set; }
        public string Value { get; set; }
        public string Gateway { get; set; }
    }

    public class MfaGlobalModel
    {
        public bool MustUseMfa { get; set; }
    }

    public class MfaFormatModel
    {
        public MfaFormatModel() { }
        public MfaFormatModel(MfaMethodModel mfaType)
        {
            type = mfaType.MfaType;
            value = ObscureType(mfaType);
        }
        public string type { get; set; }
        public string value { get; set; }

        public static string ObscureType(MfaMethodModel type)
        {
            var result = string.Empty;
            switch (type.MfaType)
            {
                case "email":
                    // Keeps up to four characters before the @ and everything after it: with @ at
                    // index 10, text from index 6 on is kept. Without an @, the index is -1,
                    // clamped to 0, so the whole value shows.
                    var obscureStart = Math.Max(0, type.Value.IndexOf("@") - 4);
                    result = "Email at " + type.Value.Substring(obscureStart);
                    break;
                case "sms":
                    //we are obscuring all but the last four digits of the phone number
                    var sb = new StringBuilder();
                    var phoneNumber = type.Value.Trim();
                    // Positions count every character, not just digits. For 123-456-7890 (length
                    // 12) the first eight characters become xxx-xxx-, with the dashes kept, giving
                    // xxx-xxx-7890. Types other than email and sms return an empty string.
                    var obscureCount = phoneNumber.Length - 4;
                    int i = 0;
                    foreach(var ch in phoneNumber)
                    {
                        int digit;
                        if(i < obscureCount && Int32.TryParse(ch.ToString(), out digit))
                        {
                            sb.Append("x");
                        }else
                        {
                            sb.Append(ch);
                        }

                        i++;
                    }
                    result = "SMS at " + sb.ToString();
                    break;
                default:
                    break;
            }
            return result;
        }
    }
    #endregion
}
