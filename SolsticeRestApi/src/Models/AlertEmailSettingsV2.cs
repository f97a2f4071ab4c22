/*
 * Defines alert email settings in two shapes: a deprecated one with a SendImmediately flag, and
 * V2, which has an AlertFrequency string and a BatchedMinutesInterval instead. Each shape has a
 * package class whose Settings starts as a new default instance, so Settings is not null unless a
 * caller sets it to null.
 */
using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    public class AlertEmailSettingsPackage //DEPRECATED!!!
    {
        public AlertEmailSettings Settings { get; set; } = new AlertEmailSettings();
    }

    public class AlertEmailSettingsPackageV2
    {
        public AlertEmailSettingsV2 Settings { get; set; } = new AlertEmailSettingsV2();
    }

    public class AlertEmailSettingsV2
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// "Immediate" is the only frequency value this code names.
        /// </summary>
        public string AlertFrequency { get; set; } = "Immediate";

        public int BatchedMinutesInterval { get; set; } = 15;

        /// <summary>
        /// Hour and Minute together default to 02:15.
        /// </summary>
        public int Hour { get; set; } = 2;

        public int Minute { get; set; } = 15;

        /// <summary>
        /// Starts as an empty list rather than null, so addresses can be added without a null
        /// check.
        /// </summary>
        public List<string> Emails { get; set; } = new List<string>();
    }

    public class AlertEmailSettings //DEPRECATED!!!
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// True by default; Hour and Minute default to 02:15, as in the V2 settings.
        /// </summary>
        public bool SendImmediately { get; set; } = true;

        public int Hour { get; set; } = 2;

        public int Minute { get; set; } = 15;

        public List<string> Emails { get; set; } = new List<string>();
    }
}
