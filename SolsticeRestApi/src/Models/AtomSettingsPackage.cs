/*
 * Wraps settings for one device, found by serial number: its name and two event-pin flags, one for
 * moderators and one for attendees.
 */
namespace SolsticeRestApi.Models
{
    public class AtomSettingsPackage
    {
        public AtomSettingsModel Info { get; set; }
    }

    public class AtomSettingsModel
    {
        public string SerialNumber { get; set; }

        public string DeviceName { get; set; }

        public EventPinModel EventPin { get; set; }
    }

    public class EventPinModel
    {
        public bool Moderator { get; set; }

        public bool Attendee { get; set; }
    }
}
