/*
 * Holds the service queue items gathered under one download key; the list starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.Models.Download
{
    public class DownloadGroup
    {
        public DownloadGroup()
        {
            ServiceItems = new List<ServiceQueueItem>();
        }

        public Guid DownloadKey { get; set; }

        public List<ServiceQueueItem> ServiceItems { get; set; }
    }
}
