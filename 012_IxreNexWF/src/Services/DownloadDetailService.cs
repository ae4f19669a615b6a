/*
 * Relays download-request operations for one company from the context's download proxy to the
 * frontend: each public method calls the proxy with the context's current RFC and the given
 * company GUID, serializes the result to JSON and pushes it under a named event. All three methods
 * share only the injected context. Exceptions are handed to ExceptionManager, and nothing is sent
 * to the frontend in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Download;
using IxreNex.Models.Cliente;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.WF.Services
{
    public class DownloadDetailService
    {
        private readonly IMainFormContext _context;

        public DownloadDetailService(IMainFormContext context)
        {
            _context = context;
        }

        public async Task LoadDetailsAsync(Guid companyGuid, CfdiSearchFilters filtros)
        {
            try
            {
                // A non-numeric or empty Id leaves id at 0, and the proxy is still called with 0.
                int.TryParse(filtros.Id, out int id);
                DownloadDetail detail = await _context.DownloadProxy.LoadRequestDetails(
                    _context.CurrentRFC, companyGuid, id, filtros);
                
                var json = JsonConvert.SerializeObject(detail, Formatting.Indented);
                await _context.SendToFrontendAsync("loadRequestDetails", json);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(LoadDetailsAsync));
            }
        }

        public async Task CancelRequestAsync(Guid companyGuid, string requestId)
        {
            try
            {
                int.TryParse(requestId, out int idSolicitud);
                await _context.DownloadProxy.CancelDownloadRequest(
                    _context.CurrentRFC, companyGuid, idSolicitud);
                
                // Echoes the caller's original requestId string rather than the parsed integer, so
                // the frontend can match it even if parsing failed.
                var msg = JsonConvert.SerializeObject(new { id = requestId });
                await _context.SendToFrontendAsync("onRequestCancelled", msg);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(CancelRequestAsync));
            }
        }

        public async Task RefreshRequestsAsync(Guid companyGuid)
        {
            try
            {
                IEnumerable<DownloadRequest> requests = 
                    await _context.DownloadProxy.GetAllRequestByCompany(_context.CurrentRFC, companyGuid);
                
                // A null result sends no event, leaving the frontend's list as it was.
                if (requests != null)
                {
                    // Newest first: ids 3, 7, 5 are sent as 7, 5, 3.
                    var ordered = requests.OrderByDescending(x => x.Id).ToList();
                    var json = JsonConvert.SerializeObject(ordered, Formatting.Indented);
                    await _context.SendToFrontendAsync("refreshRequests", json);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(RefreshRequestsAsync));
            }
        }
    }
}
