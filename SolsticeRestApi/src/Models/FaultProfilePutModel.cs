using System.Collections.Generic;
using OriginatorModel = Solstice.Common.Profiles.OriginatorModel;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// FaultKeys has no default and stays null when omitted; the three list properties are get-only
    /// and always start empty.
    /// </summary>
    public class FaultProfilePutModel
    {
        /// <summary>
        /// Gets or sets the "apply to all faults" flag
        /// </summary>
        public bool ApplyToAllFaults { get; set; }
        /// <summary>
        /// Gets or sets the error code
        /// </summary>
        public List<string> FaultKeys { get; set; }
        /// <summary>
        /// Gets or sets the Profile Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the Apply To All Devices Flag
        /// </summary>
        public bool ApplyToAllDevices { get; set; }
        /// <summary>
        /// Gets or sets the list of Asset Groups
        /// </summary>
        public List<string> AssetGroups { get; } = new List<string>();
        /// <summary>
        /// Gets or sets the list of Email addresses
        /// </summary>
        public List<string> Emails { get; } = new List<string>();
        /// <summary>
        /// Gets or sets the list of SMS numbers
        /// </summary>
        public List<SMSDestination> SMS { get; } = new List<SMSDestination>();
    }

    /// <summary>
    /// FaultKeys is null when the body omits it, even with ApplyToAllFaults set.
    /// </summary>
    public class FaultProfileDeleteModel
    {
        /// <summary>
        /// Gets or sets "apply to all faults" flag
        /// </summary>
        public bool ApplyToAllFaults { get; set; }
        /// <summary>
        /// Gets or sets the Fault Keys
        /// </summary>
        public List<string> FaultKeys { get; set; }
    }
}
