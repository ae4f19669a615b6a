/*
 * Bundles a download request with its package, document and progress stage;
 * CFDIDownloadedEventArgs stores one as its Sender.
 */
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models
{
    public class ObservableDownloadItem
    {
        public EDownloadProgress EProgress { get; set; }
        public DownloadReqDocument DownloadReqDocument { get; set; }
        public DownloadReqPackage DownloadReqPackage { get; set; }
        public DownloadRequest DownloadRequest { get; set; }
    }
}
