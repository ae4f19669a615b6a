/*
 * Holds two lists of addresses, one for metadata and one for CFDI files.
 */
using System.Collections.Generic;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class GetAllResult
    {
        public List<string> MetadataURLs { get; set; }

        public List<string> CfdiURLs { get; set; }
    }
}
