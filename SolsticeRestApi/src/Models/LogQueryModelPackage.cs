using System;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the LogQueryModel
    /// </summary>
    public class LogQueryModelPackage
    {
        /// <summary>
        /// LogQueryModel
        /// </summary>
        public LogQueryModel LogQueryModel { get; set; } = new LogQueryModel();
    }

    /// <summary>
    /// The LogQueryModel
    /// </summary>
    public class LogQueryModel
    {
        /// <summary>
        /// Gets or sets the max record count to return
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the start DateTime
        /// </summary>
        public DateTimeModel StartTime { get; set; } = new();
        /// <summary>
        /// Gets or sets the end DateTime
        /// </summary>
        public DateTimeModel EndTime { get; set; } = new();
        /// <summary>
        /// Gets or sets the level threshold
        /// </summary>
        public string LevelThreshold { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the source
        /// </summary>
        public string Source { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets the user
        /// </summary>
        public string User { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets the full name
        /// </summary>
        public string Fullname { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets the device
        /// </summary>
        public string Device { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the Message Pattern
        /// </summary>
        public string MessagePattern { get; set; } = string.Empty;
    }

    /// <summary>
    /// One end of the time span a log query covers
    /// </summary>
    public class DateTimeModel
    {
        /// <summary>
        /// Gets or sets the date
        /// </summary>
        public string Date { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the time of day
        /// </summary>
        public string Time { get; set; } = string.Empty;
    }
}
