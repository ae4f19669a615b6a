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
        public DownloadTypeEnum DownloadType { get; set; } = DownloadTypeEnum.CFDI;
        /// <summary>
        /// Define el estado del documento (Vigente/Cancelado)
        /// </summary>
        public CfdiDownloadManagerType DocumentStatus { get; set; } = CfdiDownloadManagerType.TODOS;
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
            // Only the two Metadata members ask for the metadata report; every other member asks
            // for the CFDI.
            if(typeRequest != DocumentTypeEnum.Emitidos_Metadata && typeRequest != DocumentTypeEnum.Recibidos_Metadata)
                DownloadType = DownloadTypeEnum.CFDI;
            else DownloadType = DownloadTypeEnum.Metadata;

            // Only the two Emitidos members are issued; every other member is received.
            if(typeRequest != DocumentTypeEnum.Emitidos_Metadata && typeRequest != DocumentTypeEnum.Emitidos_Cfdi)
                Type = RequestTypeEnum.Recibidos;
            else Type = RequestTypeEnum.Emitidos;
        }
    }
}
