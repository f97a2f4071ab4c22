using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Solstice.Common.Profiles;
using ProfileAssignmentDeviceModel = Solstice.Common.Profiles.ProfileAssignmentDeviceModel;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Label is null when the body omits it.
    /// </summary>
    public class UpdateLabelPackage
    {
        public UpdateLabelModel Label { get; set; }
    }

    /// <summary>
    /// Model for updating a label
    /// </summary>
    public class UpdateLabelModel
    {
        /// <summary>
        /// Gets or Sets the Label ID
        /// </summary>
        [Required]
        public string LabelId { get; set; } = "";

        /// <summary>
        /// Text must be present; it defaults to empty.
        /// </summary>
        [Required]
        public string Text { get; set; } = "";

        /// <summary>
        /// Color starts as a new instance, so it is never null.
        /// </summary>
        public Color Color { get; set; } = new();

        /// <summary>
        /// Gets or Sets the List of Device IDs
        /// </summary>
        public List<string> Associations { get; set; } = [];
    }
}
