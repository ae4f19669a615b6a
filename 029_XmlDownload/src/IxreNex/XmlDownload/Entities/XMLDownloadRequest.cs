/*
 * Describes one download request by DataContract: a date range, an RFC and company, a status, and
 * which document directions to include.
 */
using System;
using System.Runtime.Serialization;

namespace IxreNex.XmlDownload.Entities;

[ Serializable, DataContract ]
public class XMLDownloadRequest
{
    [ DataMember ]
    public DateTimeOffset From { get; set; }
    [ DataMember ]
    public DateTimeOffset To { get; set; }
    [ DataMember ]
    public string? RFC { get; set; }
    [ DataMember ]
    public string? Company { get; set; }
    [ DataMember ]
    public EDownloadStatus EDownloadStatus { get; set; }
    [ DataMember ]
    public int Id { get; set; }
    [ DataMember ]
    public DateTime RequestDate { get; set; }
    /// <summary>
    /// Tacto usado para agrupar descargas
    /// </summary>
    [ DataMember ]
    public Guid DownloadGuid { get; set; }
    /// <summary>
    /// Received documents are included by default. Emitted ones must be opted into, because
    /// IncludeEmmited defaults to false.
    /// </summary>
    [ DataMember ]
    public bool IncludeReceived { get; set; } = true;
    [ DataMember ]
    public bool IncludeEmmited { get; set; }
}
