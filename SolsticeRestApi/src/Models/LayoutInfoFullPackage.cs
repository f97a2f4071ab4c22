using System;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for a Layout Info Full
    /// </summary>
    public class LayoutInfoFullPackage
    {
        /// <summary>
        /// The Layout Object
        /// </summary>
        public LayoutInfoFullModel FullLayoutInfo { get; set; }
    }

    /// <summary>
    /// Name defaults to empty so a missing field never comes through as null.
    /// </summary>
    public class LayoutInfoFullModel
    {
        /// <summary>
        /// Gets or sets the Layout Name
        /// </summary>
        public string Name { get; set; } = string.Empty;
    }
}
