/*
 * Defines alert SMS settings in two shapes: a deprecated one with a SendImmediately flag, and V2
 * with an AlertFrequency string and a BatchedMinutesInterval. Both hold a list of SMSDestination
 * entries, each a gateway id paired with a phone number, and each package class starts with a
 * default Settings instance.
 */
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class AlertSMSSettingsPackage //DEPRECATED!!!
    {
        public AlertSMSSettings Settings { get; set; } = new AlertSMSSettings();
    }

    public class AlertSMSSettings //DEPRECATED!!!
    {
        public bool Enabled { get; set; }

        public bool SendImmediately { get; set; } = true;

        public int Hour { get; set; } = 2;

        /// <summary>
        /// Minute has no initializer, so it is 0, and with Hour at 2 the default time is 02:00, not
        /// the 02:15 of the email settings.
        /// </summary>
        public int Minute { get; set; }

        public List<SMSDestination> SMSDestinations { get; set; } = new List<SMSDestination>();
    }

    public class SMSDestination //DEPRECATED!!!
    {
        /// <summary>
        /// Neither string has an initializer, so both are null until set.
        /// </summary>
        public string GatewayId { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class AlertSMSSettingsPackageV2
    {
        public AlertSMSSettingsV2 Settings { get; set; } = new AlertSMSSettingsV2();
    }

    public class AlertSMSSettingsV2
    {
        public bool Enabled { get; set; }

        public string AlertFrequency { get; set; } = "Immediate";

        public int BatchedMinutesInterval { get; set; } = 15;

        public int Hour { get; set; } = 2;

        /// <summary>
        /// Also left at 0, so V2 defaults to 02:00 as well.
        /// </summary>
        public int Minute { get; set; }

        public List<SMSDestination> SMSDestinations { get; set; } = new List<SMSDestination>();
    }
}
