/*
 * Groups download groups under one RFC value; the constructor starts the list empty rather than
 * null.
 */
using System.Collections.Generic;

namespace IxreNex.XmlDownload.Models
{
	public class RfcGroup
	{
		public string Rfc { get; set; }

		public List<DownloadGroup> DownloadGroups { get; set; }

		public RfcGroup()
		{
			DownloadGroups = new List<DownloadGroup>();
		}


	}

}
