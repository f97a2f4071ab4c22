/*
 * Declares the identity and start of a scheduled event, with the start date and time and the time
 * zone kept as strings.
 */
using MelnoNia.Framework.Data;

namespace MelnoNia.Framework.Models
{
    public interface IScheduledEvent
    {
        string Id { get; set; }
        string Name { get; set; }
        string StartDateTime { get; set; }
        string TimeZone { get; set; }
    }
}
