/*
 * InitConfiguration takes the settings. SendRequest returns a Guid, which GetRequestStatus and
 * GetRequestUrl accept, and each URL returned can be passed to DownloadFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using IxreNex.Models.Platforma;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public interface IDownloadServiceClient
    {
        void InitConfiguration(CfdiDownloadParameter configuration);
        Task<Guid> SendRequest(CfdiRequestConfig cfdiRequest);
        Task<RequestStatusResult> GetRequestStatus(Guid requestId);
        Task<List<string>> GetRequestUrl(Guid requestId);
        Task<Stream> DownloadFile(string url);
    }
}
