/*
 * Groups download groups under one RFC and company GUID string, starting with an empty, non-null
 * group list.
 */
using System.Collections.Generic;

namespace IxreNex.Models.Download
{
    public class RfcGroup
    {
        public RfcGroup()
        {
            DownloadGroups = new List<DownloadGroup>();
        }

        public string Rfc { get; set; }

        public string GuidCompany { get; set; }

        public List<DownloadGroup> DownloadGroups { get; set; }
    }
}
