/*
 * Groups the request, its package, the CFDI download parameters, a browser context and a
 * cancellation token that are handed to a worker as one object.
 */
using IxreNex.Abstractions.Playwrigh;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Model.Download
{
    public class ScrappLinkWorkerParameter
    {
        public DownloadRequest Download { get; set; }
        public DownloadReqPackage Package { get; set; }
        public CfdiDownloadParameter CfdiDownloadParameter { get; set; }
        public IBrowserContextInfo Context { get; set; }
        /// <summary>
        /// Defaults to None, so a caller that never sets it passes a token that is never cancelled.
        /// </summary>
        public System.Threading.CancellationToken CancellationToken { get; set; } = System.Threading.CancellationToken.None;
    }
}
