/*
 * Describes one package of a download as a serializable row, linked to its request by DownloadGuid
 * and to a company by GuidCompany. It keeps the SAT package and document identifiers and request
 * codes, issued and received flags, and completed and total counts. It also holds retry counters,
 * a priority and metadata and CFDI progress flags. ToString turns the key fields into one line of
 * text.
 */
using System;

namespace IxreNex.Models.Storage.Descargasm
{
    [Serializable]
    public class DownloadReqPackage
    {
        public int Id { get; set; }
        public Guid DownloadGuid { get; set; }
        public string DocumentId { get; set; }
        public string PackageId { get; set; }
        public string SATCfdiDocumentId { get; set; } // Identificador del Paquete de Documentos ZIP (XML)
        public string SATCfdiPackageId { get; set; }
        public int SATMetadataCodigoSolicitud { get; set; }
        public int SATCfdiCodigoSolicitud { get; set; }
        public string CfdiRequestId { get; set; }
        public int EstatusDescarga { get; set; }
        public bool EsEmitidos { get; set; }
        public bool EsRecibidos { get; set; }
        /// <summary>
        /// UltimoIntento and FechaSolicitud are non-nullable, so a row never assigned holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime UltimoIntento { get; set; }
        public string Mensaje { get; set; }
        public int TotalDocumentos { get; set; }
        public int DocumentosCompletados { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public int MetadataRetryCount { get; set; }
        public int MetadataScrappRetryCount { get; set; }
        public string GuidCompany { get; set; }
        public int Prioridad { get; set; }
        public bool UsarScrapp { get; set; }

        // Reintentar cuando se encuentra ya solicitado el paquete en algún servidor SAT
        public DateTime? ReintenarDespuesde { get; set; }
        /// <summary>
        /// Non-nullable, so an unset row reads false.
        /// </summary>
        public bool ErrorenFiel { get; set; }

        // Agregado para descarga inteligente
        public bool MetadataDescargada { get; set; }
        public bool CFDIDescargada { get; set; }



        public override string ToString()
        {
            // EstatusDescarga is an int here, so it prints as a number: PackageId "P1" with 3 of
            // 10 done and status 2 gives "Paquete:P1, completados/total:3/10 estatus:2".
            return $"Paquete:{PackageId}, completados/total:{DocumentosCompletados}/{TotalDocumentos} estatus:{EstatusDescarga}";
        }



    }
}
