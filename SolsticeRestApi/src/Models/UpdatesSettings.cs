using System;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model to hold the status of the updates check
    /// </summary>
    public class UpdatesSettings
    {
        /// <summary>
        /// Gets or sets whether to check for updates automatically
        /// </summary>
        public bool AutomaticallyCheckForUpdates { get; set; } = true;

        /// <summary>
        /// Gets or sets hour to check for updates
        /// </summary>
        public int Hour { get; set; } = 3;

        /// <summary>
        /// Gets or sets minute to check for updates
        /// </summary>
        public int Minute { get; set; }

        /// <summary>
        /// Gets or sets last checked time
        /// </summary>
        public DateTimeOffset LastChecked { get; set; }
    }
}
