/*
 * Declares the kinds of scheduled task, the states an event can be in, a three-level result value,
 * and the full property set an event carries. Those properties cover naming, start and end times
 * as strings with a time zone, and a product family. They also cover the devices the event applies
 * to, its recurrence and its key-value task settings.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Models
{
    public enum ScheduleEventType
    {
        TesiraPreset,
        TesiraFirmwareUpdate,
        TesiraReboot,
        DevioFirmwareUpdate,
        DevioReboot,
        DevioAutoSetup,
        AtomFirmwareUpdate,
        GenericDeviceTask
    }

    public enum ScheduledEventState
    {
        Active,
        Complete,
        Disabled
    }

    public enum eSuccessReturnValue
    {
        ok,
        error,
        critical
    }

    public interface IScheduledEventProperties
    {
        string Name { get; set; }
        string Id { get; set; }
        string DeviceTaskName { get; set; }
        string StartDateTime { get; set; }
        string EndDateTime { get; set; }
        string TimeZone { get; set; }

        string ProductFamily { get; set; }
        /// <summary>
        /// Devices has only a getter, so implementations supply the list and callers fill it.
        /// </summary>
        List<DeviceCredentialModel> Devices { get; }
        EventRecurranceModel Recurrence { get; set; }
        List<KeyValue> TaskSupport { get; set; }
    }
}
