/*
 * Ties one document's UUID to its download request, with its ECFDIStatus and an EDownloadProcess
 * value, WEBSCRAP or API.
 */
using System;
using System.Runtime.Serialization;

namespace IxreNex.XmlDownload.Entities;

[ Serializable, DataContract ]
public class XMLDownloadItem
{
    [ DataMember ]
    public XMLDownloadRequest Download { get; set; }
    [ DataMember ]
    public Guid UUID { get; set; }
    [ DataMember ]
    public ECFDIStatus Status { get; set; }
    [ DataMember ]
    public EDownloadProcess EDownloadProcess { get; set; }
}
