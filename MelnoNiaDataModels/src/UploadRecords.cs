using System.Collections.Generic;

namespace MelnoNia.DataModels
{
    /// <summary>
    /// common Upload Record
    /// Equipment level specific records should derive from this object with the specific <see cref="T:object"/>
    /// The UploadRecord(s) that were handled successfully and those that failed to process.
    /// </summary>
    public class UploadRecords
    {
        /// <summary>
        /// Upload Records that were valid processed objects
        /// </summary>
        public List<object> ValidUploadEntries = new List<object>();

        /// <summary>
        /// Upload Records that had errors after processing
        /// </summary>
        public List<string> InvalidUploadEntries = new List<string>();
    }
}
