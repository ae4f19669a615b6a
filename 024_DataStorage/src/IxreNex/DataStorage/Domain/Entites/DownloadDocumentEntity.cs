using System;

namespace IxreNex.DataStorage.Domain.Entites
{
    /// <summary>
    /// One downloaded CFDI of a package. EstatusDescarga holds the number of ECFDIDownloadStatus
    /// as text, for example "0" for PENDIENTE.
    /// </summary>
    public class DownloadDocumentEntity
    {
        /// <summary>
        /// The update methods of DownloadReqDocument find rows by this Id; the insert methods never
        /// send it.
        /// </summary>
        public int Id { get; set; }
        public Guid Uuid { get; set; }

        public string RfcEmisor { get; set; }
        public string NombreEmisor { get; set; }
        public string RfcReceptor { get; set; }
        public string NombreReceptor { get; set; }
        public string RfcPac { get; set; }

        public DateTime FechaEmision { get; set; }
        public DateTime FechaCertificacionSat { get; set; }
        /// <summary>
        /// Kept as text; the inserts write an empty string when it is null.
        /// </summary>
        public string Monto { get; set; }
        public string EfectoComprobante { get; set; }
        public string Estatus { get; set; }
        public DateTime? FechaCancelacion { get; set; }
        public string EstadoCancelacion { get; set; }

        public Guid DownloadGuid { get; set; }
        public int PackageId { get; set; }
        public Guid GuidCompany { get; set; }

        public string EstatusDescarga { get; set; }
        public bool EsEmitidos { get; set; }
        public bool EsRecibidos { get; set; }
        public string Error { get; set; }
        public string DirectorioArchivo { get; set; }

        public string Referencia { get; set; }
        public string Observaciones { get; set; }
        public string Proceso { get; set; }
        public string Responsable { get; set; }

        /// <summary>
        /// Written together with EstatusDescarga by UpdateEstatusDescargaAsync and its batch form.
        /// </summary>
        public bool ADD { get; set; }
        public int ADDRetryCount { get; set; }

        public string UrlDescarga { get; set; }
        public bool ScrapWaitLink { get; set; }
        /// <summary>
        /// Can be set after insert by AddDSLIDAsync, which finds the row by Id.
        /// </summary>
        public Guid? DSLID { get; set; }
        public bool ScrapLimite { get; set; }
        public DateTime? FechaScrapLimite { get; set; }
    }
}
