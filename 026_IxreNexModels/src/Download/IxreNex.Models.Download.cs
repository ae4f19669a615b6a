/*
 * Bundles the objects a download step works with into one mutable holder: the request, its
 * package, the list of document metadata, the CFDI download settings and a scrapp total count.
 * Every value is set through the constructor and can be replaced later through its property.
 */
using System.Collections.Generic;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Platforma;

namespace IxreNex.Models.Download
{
    public class DownloadParameters
    {
        private DownloadRequest download;
        private DownloadReqPackage package;
        private List<DownloadReqDocument> metadata;
        private CfdiDownloadParameter requestConfig;
        private int scrappTotalRequest;

        public DownloadRequest Download { get { return download; } set { download = value; } }

        public DownloadReqPackage Package { get { return package; } set { package = value; } }

        public List<DownloadReqDocument> Metadata { get { return metadata; } set { metadata = value; } }

        public CfdiDownloadParameter RequestConfig { get { return requestConfig; } set { requestConfig = value; } }

        public int ScrappTotalRequest { get { return scrappTotalRequest; } set { scrappTotalRequest = value; } }

        /// <summary>
        /// Copies each argument into its property exactly as given, with no null or range check, so
        /// a null list or a negative count is stored unchanged.
        /// </summary>
        public DownloadParameters(DownloadRequest download, DownloadReqPackage package, List<DownloadReqDocument> metadata, CfdiDownloadParameter requestConfig, int scrappTotalRequest) : base()
        {
            this.Download = download;
            this.Package = package;
            this.Metadata = metadata;
            this.RequestConfig = requestConfig;
            this.ScrappTotalRequest = scrappTotalRequest;
        }
    }
}
