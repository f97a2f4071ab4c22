using System;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for a Layout Info Concise
    /// </summary>
    public class LayoutInfoConcisePackage
    {
        /// <summary>
        /// The Layout Object
        /// </summary>
        public LayoutInfoConciseModel ConciseLayoutInfo { get; set; }
    }

    /// <summary>
    /// Name defaults to empty so a missing field never comes through as null.
    /// </summary>
    public class LayoutInfoConciseModel
    {
        /// <summary>
        /// Gets or sets the Layout Name
        /// </summary>
        public string Name { get; set; } = string.Empty;
    }
}
