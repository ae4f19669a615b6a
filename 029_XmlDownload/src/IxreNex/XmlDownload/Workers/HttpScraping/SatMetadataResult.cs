namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Resultado de un CFDI parseado desde la tabla HTML del portal SAT
    /// </summary>
    public class SatMetadataResult
    {
        /// <summary>
        /// Folio Fiscal (UUID) del CFDI
        /// </summary>
        public string Uuid { get; set; }

        /// <summary>
        /// RFC del Emisor
        /// </summary>
        public string RfcEmisor { get; set; }

        /// <summary>
        /// Nombre o Razón Social del Emisor
        /// </summary>
        public string NombreEmisor { get; set; }

        /// <summary>
        /// RFC del Receptor
        /// </summary>
        public string RfcReceptor { get; set; }

        /// <summary>
        /// Nombre o Razón Social del Receptor
        /// </summary>
        public string NombreReceptor { get; set; }

        /// <summary>
        /// Fecha de Emisión del CFDI
        /// </summary>
        public string FechaEmision { get; set; }

        /// <summary>
        /// Fecha de Certificación del CFDI
        /// </summary>
        public string FechaCertificacion { get; set; }

        /// <summary>
        /// PAC que certificó el CFDI
        /// </summary>
        public string PacCertifico { get; set; }

        /// <summary>
        /// Total del CFDI
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Efecto del Comprobante (I, E, P, etc.)
        /// </summary>
        public string EfectoComprobante { get; set; }

        /// <summary>
        /// Estado del Comprobante (Vigente, Cancelado)
        /// </summary>
        public string EstadoComprobante { get; set; }

        /// <summary>
        /// Estatus de cancelación
        /// </summary>
        public string EstatusCancelacion { get; set; }

        /// <summary>
        /// Estatus de Proceso de Cancelación
        /// </summary>
        public string EstatusProcesoCancelacion { get; set; }

        /// <summary>
        /// Fecha de Solicitud de la Cancelación
        /// </summary>
        public string FechaSolicitudCancelacion { get; set; }

        /// <summary>
        /// Fecha de Cancelación
        /// </summary>
        public string FechaDeCancelacion { get; set; }

        /// <summary>
        /// URL del botón de descarga XML (BtnDescarga)
        /// </summary>
        public string UrlDescargaXml { get; set; }

        /// <summary>
        /// URL del botón de RI/PDF (BtnRI)
        /// </summary>
        public string UrlDescargaPdf { get; set; }
        
    }
}
