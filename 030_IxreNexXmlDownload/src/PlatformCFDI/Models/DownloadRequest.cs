using System;
using IxreNex.Models;
using IxreNex.Models.Platforma;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    internal class DownloadRequest
    {
        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public string RFC { get; set; }

        public RequestTypeEnum Type { get; set; }

        public DownloadTypeEnum DownloadType { get; set; }

        public CfdiDownloadManagerType DocumentStatus { get; set; }

        /// <summary>
        /// Both IDs are nullable because they may be left unset.
        /// </summary>
        public Guid? InstanceID { get; set; }

        public Guid? ResourceID { get; set; }

        /// <summary>
        /// Maps one document type onto two settings. Only Emitidos_Metadata and Recibidos_Metadata
        /// give a Metadata download, and every other value gives CFDI.
        /// </summary>
        internal void SetTypesFromRequest(DocumentTypeEnum typeRequest)
        {
            if (typeRequest == DocumentTypeEnum.Emitidos_Metadata 
                || typeRequest == DocumentTypeEnum.Recibidos_Metadata
            )
            {
                DownloadType = DownloadTypeEnum.Metadata;
            }
            else
            {
                DownloadType = DownloadTypeEnum.CFDI;
            }

            // Emitidos_Metadata and Emitidos_Cfdi count as issued, and every other value counts as
            // received.
            if (typeRequest == DocumentTypeEnum.Emitidos_Metadata 
                || typeRequest == DocumentTypeEnum.Emitidos_Cfdi
            )
            {
                Type = RequestTypeEnum.Emitidos;
            }
            else
            {
                Type = RequestTypeEnum.Recibidos;
            }
        }
    }
}
