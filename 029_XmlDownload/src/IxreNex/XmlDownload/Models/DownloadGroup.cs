/*
 * Groups the service queue items that share one download key; the list starts empty, never null.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.Models
{
	public class DownloadGroup
	{
		public Guid DownloadKey { get; set; }

		public List<ServiceQueueItem> ServiceItems { get; set; }

		public DownloadGroup()
		{
			ServiceItems = new List<ServiceQueueItem>();
		}
	}
}
