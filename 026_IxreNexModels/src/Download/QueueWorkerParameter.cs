/*
 * Bundles a download request, its package, its document list and a CFDI download parameter into
 * one object; every property stays null until assigned.
 */
using System.Collections.Generic;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models.Download
{
    public class QueueWorkerParameter
    {
        public List<DownloadReqDocument> DownloadDocs { get; set; }

        public DownloadReqPackage Package { get; set; }

        public DownloadRequest DownloadRequest { get; set; }

        public CfdiDownloadParameter CfdiDownloadParameter { get; set; }
    }
}
