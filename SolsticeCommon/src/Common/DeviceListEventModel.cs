namespace Solstice.Common.Common
{
    using MelnoNia.Framework.Models;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A scheduled event that runs one task on a list of devices, named by serial number.
    /// </summary>
    public class DeviceListEventModel : IScheduledEvent
    {
        /// <summary>
        /// Empty for a new event; an existing event's id when it is updated.
        /// </summary>
        public string Id { get; set; } = string.Empty;
        [Required]
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// ISO8601 format date string
        /// </summary>
        [Required]
        public string StartDateTime { get; set; } = string.Empty;
        /// <summary>
        /// ISO8601 format date string
        /// </summary>
        public string EndDateTime { get; set; } = string.Empty;
        /// <summary>
        /// Windows timezone ID
        /// </summary>
        [Required]
        public string TimeZone { get; set; } = string.Empty;
        [Required]
        public List<string> DeviceSerialNumbers { get; set; } = new List<string>();
        public EventRecurranceModel Recurrence { get; set; }
    }
}
