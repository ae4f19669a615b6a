/*
 * Connects the WebView selection to the extra-parameter flow. HandleExtraParametersAsync runs a
 * page script to get the selected UUID info, then sends it with the document type and SACI state
 * to open a modal. SubmitToAddAsync reads the selected UUIDs and turns each one into a download
 * request tied to the current company. Errors are logged and shown to the frontend as an error
 * message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.Data;
using System.Collections.Generic;

namespace IxreNex.WF.Services
{
    public class ExtraParameterService
    {
        private readonly IMainFormContext _context;

        public ExtraParameterService(IMainFormContext context) => _context = context;
        public async Task HandleExtraParametersAsync(string documentType)
        {
            try
            {
                var uuidsJson = await _context.WebView.CoreWebView2.ExecuteScriptAsync("getSelectedUuidsInfo()");
                // ExecuteScriptAsync returns the script result as JSON text, so Uuids is forwarded
                // as a string that holds JSON, not as a nested array.
                var uuidsString = uuidsJson?.ToString();

                var dataToLoad = new { Tipo = documentType, Uuids = uuidsString, Sacir = _context.SACIRunning };
                var dataJson = JsonConvert.SerializeObject(dataToLoad);

                await _context.SendToFrontendAsync("openExtraParameterModal", dataJson);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(HandleExtraParametersAsync), "");
                await _context.SendToFrontendAsync("showError", JsonConvert.SerializeObject(new { message = $"Error al cargar parametros adicionales." }));
            }
        }

        public async Task SubmitToAddAsync(string documentType, string value)
        {
            try
            {
                var uuidsJson = await _context.WebView.CoreWebView2.ExecuteScriptAsync("getSelectedUuids()");
                // If the script returns null, deserialization gives null and the Select below
                // throws. That lands in the catch, which shows the send error.
                var listGuid = JsonConvert.DeserializeObject<List<Guid>>(uuidsJson);

                var downloads = listGuid.Select(u => new DownloadReqDocument
                {
                    Uuid = u,
                    GuidCompany = _context.CompanyGuid
                }).ToList();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(HandleExtraParametersAsync), "");
                await _context.SendToFrontendAsync("showError", JsonConvert.SerializeObject(new { message = $"Error al enviar la descarga." }));
            }
        }
    }
}
