using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the labels to delete
    /// </summary>
    public class DeleteLabelsCollection
    {
        /// <summary>
        /// Gets or sets the list of the label IDs
        /// </summary>
        public List<string> Labels { get; set; }
    }
}
