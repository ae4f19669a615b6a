/*
 * Declares awaitable push callbacks for company download requests and for schema validation and
 * update progress.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Connect
{
    public interface ICompanyServicePush
    {
        /// <summary>
        /// Requests and packages arrive as separate collections; IDownloadServicePush declares the
        /// same signature.
        /// </summary>
        Task ReceiveCompanyRequests(IEnumerable<DownloadRequest> requests, List<DownloadReqPackage> packages);
        Task CompanySchemaProgress(IxreNex.Models.SchemaUpdateProgressEventArgs item);
        Task SchemaValidateProgress(IxreNex.ADD.Client.storageRestServices.ErrorResponse result);
        Task SchemaUpdateProgress(IxreNex.ADD.Client.storageRestServices.ErrorResponse result);
    }
}
