/*
 * Two string lists, Metadata and CFDIs, with the same shape as GetAllResult under other names.
 */
using System.Collections.Generic;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class RequestUrlsResults
    {
        public List<string> Metadata { get; set; }

        public List<string> CFDIs { get; set; }
    }
}
