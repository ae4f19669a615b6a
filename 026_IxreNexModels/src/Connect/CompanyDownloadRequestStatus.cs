/*
 * Serializable snapshot tying a company Guid and download Guid to its last and current request
 * dates.
 */
using System;

namespace IxreNex.Models.Connect
{
    [Serializable()]
    public class CompanyDownloadRequestStatus
    {
        public Guid CompanyGuid { get; set; }
        public DateTime lastRequestDate { get; set; }
        public string lastRequestOnProcess { get; set; }
        public DateTime requestDate { get; set; }
        public Guid DownloadGuid { get; set; }
    }
}
