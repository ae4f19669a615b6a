/*
 * Forwards each pushed download-service call to a single form handler fixed at construction. Most
 * methods pass along the parts of CFDIDownloadedEventArgs that the handler asks for. The others
 * forward their arguments unchanged. Every async method completes only when the handler's task
 * completes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Forms;

namespace IxreNex.WF.Communication
{
    public class DownloadServiceClientPush : IDownloadServicePush
    {
        private readonly IDownloadFormHandler _handler;
        public DownloadServiceClientPush(IDownloadFormHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// A frmMain instance is stored as the handler itself, so the form receives every forwarded
        /// call.
        /// </summary>
        public DownloadServiceClientPush(frmMain owner)
        {
            _handler= owner; 
        }

        public Task OnFielValidatorErrorAsync(HashSet<FielErrorDownloadAutomatic> errors)
        {
            // The handler's call is not awaited. This method returns a completed task at once,
            // whatever the handler is still doing.
            _handler.OnFielValidatorErrorAsync(errors);
            return Task.CompletedTask;
        }

        public async Task UpdateDownload(CFDIDownloadedEventArgs item)
        {
            // Only the request is taken from the event args, together with the packages.
            await _handler.UpdateDownload(item.EventArgs.Request, item.Packages);
        }

        public async Task UpdateMasterAndDetail(CFDIDownloadedEventArgs item)
        {
            await _handler.UpdateMasterAndDetail(item);
        }

        public async Task RefreshDetailIfCurrentRequest(CFDIDownloadedEventArgs item)
        {
            // The handler receives the event's Sender with the packages, rather than the request.
            await _handler.RefreshDetailIfCurrentRequest(item.Sender, item.Packages);
        }

        public async Task ReceiveCompanyRequests(IEnumerable<DownloadRequest> requests, List<DownloadReqPackage> packages)
        {
            await _handler.ReceiveCompanyRequests(requests, packages);
        }

        public async Task EvUpdateDownloadRecord(TableRowData row)
        {
            await _handler.EvUpdateDownloadRecord(row);
        }
    }
}
