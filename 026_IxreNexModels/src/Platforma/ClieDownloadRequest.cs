using System;

namespace IxreNex.Models.Platforma
{
    /// <summary>
    /// Clase para solicitar una descarga de CFDI´s a la aplicación ixrenex.descargacfdi
    /// </summary>
    public class ClieDownloadRequest
    {
        /// <summary>
        /// De
        /// </summary>
        public System.DateTimeOffset StartDate { get; set; }
        /// <summary>
        /// A
        /// </summary>
        public System.DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Esto debe de venir del gestor de activos exceptuando el tipo de download como (EMitidos/Recibidos)
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Define el tipo de documento.
        /// </summary>
        public RequestTypeEnum Type { get; set; }
        /// <summary>
        /// Download type define el tipo de descarga (metadata, Emitidos, Recibidos)
        /// </summary>
        public DownloadTypeEnum DownloadType { get; set; } = DownloadTypeEnum.XML;
        /// <summary>
        /// Define el estado del documento (Vigente/Cancelado)
        /// </summary>
        public CfdiDownloadManagerType DocumentStatus { get; set; } = CfdiDownloadManagerType.EN_TODOS_LOS_ESTADOS;
        /// <summary>
        /// Esto es opcional, puede ser requerido en la consulta, sin embargo no se utilizará en el servicio de descargas.
        /// </summary>
        public Guid? InstanceID { get; set; }
        /// <summary>
        /// Esto es opcional, puede ser requerido en la consulta, pero no se ocupará en el servicio
        /// </summary>
        public Guid? ResourceID { get; set; }

        /// <summary>
        /// Establece los tipos para la descarga, con base en el tipo de solicitud
        /// </summary>
        /// <param name="typeRequest"></param>
        public void SetTypesFromRequest(DocumentTypeEnum typeRequest)
        {
            // HasFlag is called on the reporte constant with the request as argument, so this is
            // true only when every bit of typeRequest is also set in reporte. Undefined is tested
            // first because a zero value would pass HasFlag and wrongly select PDF.
            if(typeRequest == DocumentTypeEnum.Undefined || !DocumentTypeEnum.reporte.HasFlag(typeRequest))
                DownloadType = DownloadTypeEnum.XML;
            else DownloadType = DownloadTypeEnum.PDF;

            // Same subset test against emisor: any request carrying a bit outside emisor falls
            // back to CFDI, and only a request that lies entirely within emisor becomes Metadata.
            // The two decisions are independent, so one request can map to PDF together with CFDI.
            if(typeRequest == DocumentTypeEnum.Undefined || !DocumentTypeEnum.emisor.HasFlag(typeRequest))
                Type = RequestTypeEnum.CFDI;
            else Type = RequestTypeEnum.Metadata;
        }
    }
}
