/*
 * Holds one package row as plain settable properties with no checks or logic, so every rule about
 * these values lives in the code that reads and writes them.
 */
using System;

namespace IxreNex.DataStorage.Domain.Entites
{
    /// <summary>
    /// One row of DownloadReqPackage: the SAT metadata and CFDI request of one side (issued or
    /// received) of a download request, with its counters and retry state.
    /// </summary>
    public class PackageEntity
    {
        public int Id { get; set; }
        public Guid DownloadGuid { get; set; }
        public Guid GuidCompany { get; set; }

        public string SATMetadataRequestId { get; set; }
        public string SATMetadataPackageId { get; set; }
        /// <summary>
        /// Nullable, so a missing request code reads as null rather than 0.
        /// </summary>
        public int? SATMetadataCodigoSolicitud { get; set; }

        public string SATCfdiRequestId { get; set; }
        public string SATCfdiPackageId { get; set; }
        public int? SATCfdiCodigoSolicitud { get; set; }

        public string PlatformRequestId { get; set; }
        public int? PlatformCodigoSolicitud { get; set; }

        /// <summary>
        /// A new instance starts at 0, the value of EstatusDescargaDocumento.Pendiente.
        /// </summary>
        public int EstatusDescarga { get; set; }
        /// <summary>
        /// These are two independent flags, and nothing in this class keeps them exclusive.
        /// </summary>
        public bool EsEmitidos { get; set; }
        public bool EsRecibidos { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until assigned.
        /// </summary>
        public DateTime UltimoIntento { get; set; }
        public int? TotalDocumentos { get; set; }
        public int? DocumentosCompletados { get; set; }
        /// <summary>
        /// Both retry counters start at 0 on a new instance.
        /// </summary>
        public int MetadataRetryCount { get; set; }
        public int MetadataScrappRetryCount { get; set; }
        public int Prioridad { get; set; }
        public bool UsarScrapp { get; set; }
        public bool EsMetadataDescargada { get; set; }
        public bool EsCfdiDescargado { get; set; }
        public string Mensaje { get; set; }
        public bool ErrorenFiel { get; set; }
        public DateTime? ReintenarDespuesde { get; set; }
        public DateTime FechaSolicitud { get; set; }

        // Campos del repositorio de base única (PaquetesRepository.guardarPaquetesBatchAsync)
        public Guid DwonloadGUID { get; set; }
        /// <summary>
        /// These four properties sit beside DwonloadGUID, which is a separate property from
        /// DownloadGuid.
        /// </summary>
        public int NumeroPaquete { get; set; }
        public DateTime CreadoEl { get; set; }
        public string UrlsJson { get; set; }
    }
}
