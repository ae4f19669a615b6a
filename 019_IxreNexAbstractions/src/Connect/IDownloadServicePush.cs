/*
 * Declares awaitable push callbacks that send download events, Fiel validation errors, request
 * lists and download record rows to a receiver.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Connect
{
    public interface IDownloadServicePush
    {
        /// <summary>
        /// This method, UpdateMasterAndDetail and UpdateDownload all take the same
        /// CFDIDownloadedEventArgs.
        /// </summary>
        Task RefreshDetailIfCurrentRequest(CFDIDownloadedEventArgs item);

        Task UpdateMasterAndDetail(CFDIDownloadedEventArgs item);
        Task UpdateDownload(CFDIDownloadedEventArgs item);
        /// <summary>
        /// The errors arrive together as one HashSet.
        /// </summary>
        Task OnFielValidatorErrorAsync(HashSet<FielErrorDownloadAutomatic> errors);
        Task ReceiveCompanyRequests(IEnumerable<DownloadRequest> requests, List<DownloadReqPackage> packages);
        Task EvUpdateDownloadRecord(TableRowData row);
    }
}
