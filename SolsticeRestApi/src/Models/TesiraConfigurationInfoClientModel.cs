using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for tesira configuration info package
    /// </summary>
    public class TesiraConfigurationInfoClientPackage
    {
        /// <summary>
        /// TesiraConfiguration Info
        /// </summary>
        public TesiraConfigurationInfoClientModel ConfigurationInfo { get; set; }
    }

    /// <summary>
    /// Model for tesira configuration options package
    /// </summary>
    public class TesiraConfigurationOptionsClientPackage
    {
        /// <summary>
        /// TesiraConfiguration Options
        /// </summary>
        public TesiraConfigurationOptionsClientModel ConfigurationOptions { get; set; }
    }

    /// <summary>
    /// Model for the tesira configuration info that is a response from a device
    /// </summary>
    public class TesiraConfigurationInfoClientModel : TesiraConfigurationClientModelBase
    {
        /// <summary>
        /// Gets or sets the system description
        /// </summary>
        public string ExistingSystemDescription { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets system is protected
        /// </summary>
        public bool IsProtected { get; set; }
        /// <summary>
        /// Gets or sets secondary system ID if present
        /// </summary>
        public string SecondarySystemId { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets the message if configuration failed on attempt to add device
        /// </summary>
        public List<ConfigurationIssueModel> ConfigurationIssues { get; set; } = [];
    }

    /// <summary>
    /// Model for the Tesira configuration options request model
    /// </summary>
    public class TesiraConfigurationOptionsClientModel : TesiraConfigurationClientModelBase
    {
        /// <summary>
        /// Gets or sets the system description
        /// </summary>
        public string SystemDescription { get; set; } = "forgot to set system name";
    }

    /// <summary>
    /// Model for the configuration issues
    /// </summary>
    public class ConfigurationIssueModel
    {
        /// <summary>
        /// The issue message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The issue type
        /// </summary>
        public string IssueType { get; set; }

        /// <summary>
        /// The issue code
        /// </summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// Model for a partition action item
    /// </summary>
    public class PartitionActionItem
    {
        /// <summary>
        /// Gets or sets whether the partition is to be updated
        /// </summary>
        public bool UpdatePartition { get; set; }

        /// <summary>
        /// Gets or sets whether the partition can be edited
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// Gets or sets the partition ID
        /// </summary>
        public string PartitionId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the partition name
        /// </summary>
        public string PartitionName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the partition state
        /// </summary>
        public string PartitionState { get; set; } = string.Empty;
    }

    /// <summary>
    /// What the configuration info from a device and the configuration options from a client share
    /// </summary>
    public abstract class TesiraConfigurationClientModelBase
    {
        /// <summary>
        /// Gets or sets the system ID
        /// </summary>
        public string SystemId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the partitions and what is to be done with each
        /// </summary>
        public List<PartitionActionItem> PartitionActions { get; set; } = [];
    }
}
