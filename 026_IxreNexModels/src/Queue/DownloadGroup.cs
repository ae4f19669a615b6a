using System;
using System.Collections.Generic;

namespace IxreNex.Models.Queue
{
    /// <summary>
    /// Holds the information of the Service Requests that need to be applied to a DownloadKey
    /// </summary>
    public class DownloadGroup
    {
        public Guid DownloadKey { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public List<ServiceQueueItem> ServiceItems { get; set; } = new List<ServiceQueueItem>();
    }
}
