/*
 * Exports the download request chosen in the frontend to Excel. The filter's Id is parsed as a
 * request number and looked up through the context's download proxy for the current RFC and
 * company. The request's DownloadGUID and the same filters are then handed to ToExcel. Every
 * outcome, including a missing request or an exception, is answered on the "exportSelected" event
 * as a JSON object with success and message.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Cliente;
using IxreNex.WF.Utils;

namespace IxreNex.WF.Services
{
    public class CfdiExportService
    {
        private readonly IMainFormContext _context;

        public CfdiExportService(IMainFormContext context)
        {
            _context = context;
        }

        public async Task ExportAsync(CfdiSearchFilters filtros)
        {
            try
            {
                // If Id is null or not numeric, TryParse leaves solicitudId at 0 and the lookup
                // still runs with that value.
                int.TryParse(filtros.Id, out int solicitudId);

                var solicitud = await _context.DownloadProxy.GetRequestById(
                    _context.CurrentRFC,
                    _context.CompanyGuid,
                    solicitudId);

                if (solicitud == null)
                {
                    await _context.SendToFrontendAsync(
                        "exportSelected",
                        JsonConvert.SerializeObject(new { success = false, message = "Solicitud no encontrada." })
                    );
                    // Returning here skips the export, so the frontend receives exactly one
                    // "exportSelected" reply.
                    return;
                }

                var toExcel = new ToExcel();
                // The exporter reports its own success flag and message, which are forwarded
                // unchanged.
                var (ok, msg) = await toExcel.ExportToExcelAsync(
                    _context.DownloadProxy,
                    _context.CompanyGuid,
                    solicitud.DownloadGUID,
                    filtros
                );

                await _context.SendToFrontendAsync(
                    "exportSelected",
                    JsonConvert.SerializeObject(new { success = ok, message = msg })
                );
            }
            catch (Exception ex)
            {
                // After logging, the raw exception message is what the user sees.
                ExceptionManager.ManageException(ex, nameof(ExportAsync), "");
                await _context.SendToFrontendAsync(
                    "exportSelected",
                    JsonConvert.SerializeObject(new { success = false, message = ex.Message })
                );
            }
        }
    }
}
