/*
 * Declares the callbacks a download form implements so that download data can be pushed into it:
 * master and detail updates, a company's request list with its packages, FIEL validation errors,
 * opening a company for validation, and single table row updates.
 */
using System.Threading.Tasks;

namespace IxreNex.WF.Communication
{
    public interface IDownloadFormHandler
    {
        Task UpdateMasterAndDetail(Models.CFDIDownloadedEventArgs item);
        /// <summary>
        /// The packages list goes along with the item so the detail view can be rebuilt from it.
        /// </summary>
        Task RefreshDetailIfCurrentRequest(Models.ObservableDownloadItem item, System.Collections.Generic.List<Models.Storage.Descargas.DownloadReqPackage> packages);
        Task ReceiveCompanyRequests(System.Collections.Generic.IEnumerable<Models.Storage.Descargas.DownloadRequest> requests, System.Collections.Generic.List<Models.Storage.Descargas.DownloadReqPackage> packages);
        Task UpdateDownload(Models.Storage.Descargas.DownloadRequest request, System.Collections.Generic.List<Models.Storage.Descargas.DownloadReqPackage> packages);
        /// <summary>
        /// Returns void, so callers cannot await it even though its name ends in Async.
        /// </summary>
        void OnFielValidatorErrorAsync(System.Collections.Generic.HashSet<Models.Storage.Data.FielErrorDownloadAutomatic> errors);
        Task FielValidatorOpenCompany(Models.Storage.Data.CompaniesData company);


        Task EvUpdateDownloadRecord(Models.Connect.TableRowData row);
    }
}
