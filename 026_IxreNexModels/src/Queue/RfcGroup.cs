using System;
using System.Collections.Generic;

namespace IxreNex.Models.Queue
{
    /// <summary>
    /// Holds the actions associated with each service request, like download, verify, etc.
    /// </summary>
    public class RfcGroup
    {
        public string Rfc { get; set; } = null!;
        public Guid GuidCompany { get; set; }
        /// <summary>
        /// Starts empty; Rfc is null! and must be assigned before use.
        /// </summary>
        public List<DownloadGroup> DownloadGroups { get; set; } = new List<DownloadGroup>();
    }
}
