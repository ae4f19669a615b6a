using System;

namespace IxreNex.Models.Storage.Descargasm
{
    /// <summary>
    /// One invoice from a download request, linked to its request by DownloadGuid and to its
    /// package by PackageId.
    /// </summary>
    [Serializable]
    public class DownloadReqDocument
    {
        public Guid Id { get; set; }
        public Guid Uuid { get; set; }
        public string RfcEmisor { get; set; }
        public string NombreEmisor { get; set; }
        public string RfcReceptor { get; set; }
        public string NombreReceptor { get; set; }
        public string RfcPac { get; set; }
        public DateTime FechaEmision { get; set; }
        public DateTime FechaCertificacionSat { get; set; }
        public string Monto { get; set; }
        public string EfectoComprobante { get; set; }
        public string Estatus { get; set; }
        public DateTime? FechaCancelacion { get; set; }
        public string EstadoCancelacion { get; set; }
        public Guid DownloadGuid { get; set; }
        public int PackageId { get; set; }
        public IxreNex.ModelsM.ECFDIDownloadStatus EstatusDescarga { get; set; }
        public bool EsEmitidos { get; set; }
        public bool EsRecibidos { get; set; }
        public string Error { get; set; }
        public string Directorio { get; set; }
        public string Referencia { get; set; }
        public string Observaciones { get; set; }
        public string Proceso { get; set; }
        public string Responsable { get; set; }
        public bool ADD { get; set; }

        /// <summary>
        /// Alias de RFC del cliente que está descargando facturas
        /// </summary>
        public string GuidCompany { get; set; }

        /// <summary>
        /// Se indica si se debe esperar a que el paquete se genere (SCRAPP)
        /// </summary>
        public bool ScrapWaitLink { get; set; }

        /// <summary>
        /// Este campo establece la vinculación con el Datastorage Log
        /// </summary>
        public Guid? DSLID { get; set; }

        /// <summary>
        /// Actúa como bandera que SCRAPPLIMIT está aplicado
        /// </summary>
        public bool ScrapLimite { get; set; }

        /// <summary>
        /// Indica la fecha después del bloqueo por SCRAPPLIMIT
        /// </summary>
        public DateTime? FechaScrapLimite { get; set; }

        // Propiedad opcional para guardar la URL de descarga
        public string UrlDescarga { get; set; } = string.Empty;

        // Solo lectura
        /// <summary>
        /// Propiedad que estable el texto a mostrar como en el campo Estatus de los CFDIs durante la migración.
        /// </summary>
        public string EstadoVisualizado => (FechaCancelacion != null && Estatus.ToLower() == "cancelado") ? "Cancelado" : "Vigente";

        /// <summary>
        /// This check order matters: a received, cancelled invoice that was downloaded shows "SOLO
        /// ACUSE" before the raw enum name is used. An undefined enum value gives an empty string.
        /// </summary>
        private string GetEstatusDescargaVisualizado()
        {
            var estado = Enum.GetName(typeof(IxreNex.ModelsM.ECFDIDownloadStatus), EstatusDescarga)?.ToUpper()?.Trim() ?? "";

            // Si ya fue descargado y está cancelado, mostrar "SOLO ACUSE"
            if ((EstatusDescarga == IxreNex.ModelsM.ECFDIDownloadStatus.DESCARGADO
                || EstatusDescarga == IxreNex.ModelsM.ECFDIDownloadStatus.CARGADOADD)
                && EsRecibidos
                && EstadoVisualizado == "Cancelado")
            {
                return "SOLO ACUSE";
            }

            // Si no está disponible, mostrar "NO DISPONIBLE"
            if (EstatusDescarga == IxreNex.ModelsM.ECFDIDownloadStatus.NO_DISPONIBLE)
            {
                return "NO DISPONIBLE";
            }

            // En cualquier otro caso, devolver lo que viene de BD
            return estado;
        }


        /// <summary>
        /// CARGADOADD is caught here first, so the "SOLO ACUSE" branch inside
        /// GetEstatusDescargaVisualizado is reached only for DESCARGADO.
        /// </summary>
        public string EstatusDescargaVisualizado =>
            EstatusDescarga == IxreNex.ModelsM.ECFDIDownloadStatus.CARGADOADD
            ? "Cargado al ADD"
            : GetEstatusDescargaVisualizado();
    }
}
