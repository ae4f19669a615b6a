namespace IxreNex.SATWebServices.Entities
{
    /// <summary>
    /// One invoice record read from the downloaded metadata JSON. Dates and amount are kept as
    /// strings as received.
    /// </summary>
    public class Metadata
    {
        /// <summary>
        /// Not set by the JSON read in the download service unless the file has an Id field.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// UUID del comprobante.
        /// </summary>
        public string Uuid { get; set; }
        /// <summary>
        /// RFC del emisor del comprobante.
        /// </summary>        
        public string RfcEmisor { get; set; }
        /// <summary>
        /// Nombre del emisor del comprobante.
        /// </summary>        
        public string NombreEmisor { get; set; }
        /// <summary>
        /// RFC del receptor del comprobante.
        /// </summary>
        public string RfcReceptor { get; set; }
        /// <summary>
        /// Nombre del receptor del comprobante.
        /// </summary>
        public string NombreReceptor { get; set; }
        /// <summary>
        /// RFC del PAC que generó el comprobante.
        /// </summary>
        public string RfcPac { get; set; }
        /// <summary>
        /// Fecha de expedición del comprobante.
        /// </summary>        
        public string FechaEmision { get; set; }
        /// <summary>
        /// Fecha de emisión del certificado.
        /// </summary>        
        public string FechaCertificacionSat { get; set; }
        /// <summary>
        /// Monto del comprobante.
        /// </summary>
        public string Monto { get; set; }
        /// <summary>
        /// Efecto del comprobante.
        /// </summary>
        public string EfectoComprobante { get; set; }
        /// <summary>
        /// Estado del comprobante.
        /// </summary>
        public string Estatus { get; set; }
        /// <summary>
        /// Fecha de la cancelación del comprobante.
        /// </summary>
        public string FechaCancelacion { get; set; }

        /*
                Vigente
                Cancelado sin aceptación
                Cancelado con aceptación
                Cancelado con plazo vencido
                Cancelado por autoridad/jurídico
         */
        public string EstadoCancelacion { get; set; }
    }
}
