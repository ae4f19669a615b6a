/*
 * Status of one request: its ID, numeric and text status, an error message and document count.
 */
using System;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class RequestStatusResult
    {
        public Guid RequestID { get; set; }

        public int StatusID { get; set; }

        public string Errormessage { get; set; }

        public string Status { get; set; }

        public int NumberDocuments { get; set; }
    }
}
