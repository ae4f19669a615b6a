using System;
using IxreNex.Models;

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
        /// Maps one document type onto two settings. Only ClaimAccepted and ClaimDeclined give a
        /// CLAIM download, and every other value gives CFDI.
        /// </summary>
        internal void SetTypesFromRequest(DocumentTypeEnum typeRequest)
        {
            if (typeRequest == DocumentTypeEnum.ClaimAccepted 
                || typeRequest == DocumentTypeEnum.ClaimDeclined
            )
            {
                DownloadType = DownloadTypeEnum.CLAIM;
            }
            else
            {
                DownloadType = DownloadTypeEnum.CFDI;
            }

            // Emitted and ClaimAccepted count as issued, and every other value, ClaimDeclined
            // included, counts as received.
            if (typeRequest == DocumentTypeEnum.Emitted 
                || typeRequest == DocumentTypeEnum.ClaimAccepted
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
