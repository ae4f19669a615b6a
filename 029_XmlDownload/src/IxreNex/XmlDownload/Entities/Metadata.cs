using System;
using System.Runtime.Serialization;

namespace IxreNex.XmlDownload.Entities;

/// <summary>
/// Dates and amounts are kept as raw strings and are not parsed or validated here. This base type
/// has no DataContract, so its members are not marked for contract serialization.
/// </summary>
public class Metadata
{
	public int Id { get; set; }
    public string? Uuid { get; set; }
    /// <summary>
    /// Rfc Emisor
    /// </summary>
    public string? RfcEmisor { get; set; }
    /// <summary>
    /// Nombre Emisor
    /// </summary>
    public string? NombreEmisor { get; set; }
    /// <summary>
    /// Rfc Receptor
    /// </summary>
    public string? RfcReceptor { get; set; }
    /// <summary>
    /// Nombre Receptor
    /// </summary>
    public string? NombreReceptor { get; set; }
    /// <summary>
    /// Rfc Pac
    /// </summary>
    public string? RfcPac { get; set; }
    /// <summary>
    /// Fecha Emision
    /// </summary>
    public string? FechaEmision { get; set; }
    /// <summary>
    /// Fecha timbrado
    /// </summary>
    public string? FechaCertificacionSat { get; set; }
    /// <summary>
    /// Total CFDI
    /// </summary>
    public string? Monto { get; set; }
    public string? EfectoComprobante { get; set; }
    public string? Estatus { get; set; }
    /// <summary>
    /// Fecha cancelación
    /// </summary>
    public string? FechaCancelacion { get; set; }
    /// <summary>
    /// Estado cancelación
    /// </summary>
    public string? EstadoCancelacion { get; set; }
}

[Serializable, DataContract]
public class XMLDownloadDetail : Metadata
{
    /// <summary>
    /// Hides Metadata.Id with separate storage; code holding the object as Metadata reads and
    /// writes the base Id, not this one.
    /// </summary>
    [DataMember]
    public new int Id { get; set; }
    [DataMember]
    public Guid DownloadGuid { get; set; }
}
