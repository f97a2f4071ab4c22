namespace Solstice.Common.Models
{
    using MelnoNia.Framework.Models;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A scheduled device task. Id must match an existing event on the back end when updating one.
    /// </summary>
    public class PutScheduledEventModel : IScheduledEvent, IScheduledEventProperties
    {
        [Required]
        public string Name { get; set; } = string.Empty;
        //this is used when you get an event and want to do a put on the same event, needs to match on the back end
        public string Id { get; set; } = string.Empty;
        [Required]
        public string DeviceTaskName { get; set; } = string.Empty;
        [Required]
        public string StartDateTime { get; set; } = string.Empty;
        [Required]
        public string EndDateTime { get; set; } = string.Empty;
        [Required]
        public string TimeZone { get; set; } = string.Empty;
        [Required]
        public string ProductFamily { get; set; } = string.Empty;
        [Required]
        public virtual List<DeviceCredentialModel> Devices { get; } = new List<DeviceCredentialModel>();
        public EventRecurranceModel Recurrence { get; set; }

        //for tesira device type operations we are going to need some more information with these operations 
        //eDeviceType.Tesira - "PerformTask" - "FactoryReset"
        public List<KeyValue> TaskSupport { get; set; } = new List<KeyValue>();

        public PutScheduledEventModel() { }
        /// <summary>
        /// Only Id, Name, StartDateTime and TimeZone are copied. The other fields keep their
        /// defaults.
        /// </summary>
        public PutScheduledEventModel(IScheduledEvent scheduledEvent)
        {
            this.Id = scheduledEvent.Id;
            this.Name = scheduledEvent.Name;
            this.StartDateTime = scheduledEvent.StartDateTime;
            this.TimeZone = scheduledEvent.TimeZone;
        }
        public PutScheduledEventModel(PutScheduledEventModel other) : this((IScheduledEvent)other)
        {
            DeviceTaskName = other.DeviceTaskName;
            EndDateTime = other.EndDateTime;
            ProductFamily = other.ProductFamily;
            // Devices and TaskSupport items are shared with the source, not cloned.
            Devices.AddRange(other.Devices);
            // Recurrence is shared by reference with the source.
            Recurrence = other.Recurrence;
            TaskSupport.AddRange(other.TaskSupport);
        }
    }
}
