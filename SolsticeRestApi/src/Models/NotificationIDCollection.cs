using System.Collections.Generic;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the notification IDs
    /// </summary>
    public class NotificationIDCollection
    {
        /// <summary>
        /// Gets or sets the list of the notification IDs
        /// </summary>
        public List<string> NotificationIDs { get; set; }
    }
}
