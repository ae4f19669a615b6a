/*
 * Serializable flat row for one download batch, grouped by DownloadGuid. Its metadata and both
 * process states are kept as plain strings, not typed enum values.
 */
using System;
using System.Runtime.Serialization;

namespace IxreNex.XmlDownload.Entities
{
    [ System.Serializable, DataContract ]
    public class XMLDownloadPackage
    {
        [ DataMember ]
        public int Id { get; set; }
        [ DataMember ]
        public Guid DownloadGuid { get; set; }
        [ DataMember ]
        public string XMlMetadata { get; set; }
        [ DataMember ]
        public string ECFDIDownloadStatus { get; set; }
        [ DataMember ]
        public string EDownloadProcess { get; set; }
    }
}
