using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for cloning a fault profile
    /// </summary>
    public class FaultProfileClonePutModel
    {
        /// <summary>
        /// Gets or sets the error code to clone
        /// </summary>
        public string FaultKey { get; set; }
        /// <summary>
        /// Gets or sets the list of error codes to clone to
        /// </summary>
        public List<string> FaultKeys { get; set; }
    }
}
