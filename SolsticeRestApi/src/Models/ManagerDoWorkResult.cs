/*
 * Holds one manager reply: success, numeric code, data text and named values; the parameterless
 * form starts with empty data and values.
 */
namespace SolsticeRestApi.Models
{
    public class ManagerDoWorkResult
    {
        public ManagerDoWorkResult()
        {
            Data = string.Empty;
            // Initialising Values here keeps ReportFailure from getting null.
            Values = new Dictionary<string, string>();
        }

        /// <summary>
        /// Stores the arguments as given, so a null dictionary stays null.
        /// </summary>
        public ManagerDoWorkResult(bool succeeded, int code, string data, Dictionary<string, string> values)
        {
            Succeeded = succeeded;
            Code = code;
            Data = data;
            Values = values;
        }

        public bool Succeeded { get; set; }
        public int Code { get; set; }
        public string Data { get; set; }
        public Dictionary<string, string> Values { get; set; }
    }
}
