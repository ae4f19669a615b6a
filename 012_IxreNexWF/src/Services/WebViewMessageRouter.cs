/*
 * Parses each JSON string posted by the WebView2 page into an envelope and dispatches it by its
 * Type to one handler. The "Filtros" and "Export" handlers store the requested filters in the
 * shared context's CurrentFilters before running a new detail or export service. Native dialog
 * requests open a folder or file picker through the context and send the chosen path back.
 * "WebViewMessage" envelopes are re-serialized and forwarded to the main form. Only one message is
 * routed at a time, and messages arriving meanwhile are dropped.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.ADD;
using IxreNex.Models.Cliente;
using IxreNex.WF.Model;
using WebViewMessageEnvelope = IxreNex.WF.Model.WebViewMessageEnvelope;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Enruta mensajes recibidos desde el WebView2.
    /// </summary>
    public partial class WebViewMessageRouter
    {
        private readonly IMainFormContext _context;
        /// <summary>
        /// True while a message is being routed. It is marked volatile so every thread reads the
        /// latest value.
        /// </summary>
        private volatile bool _isProcessing;

        public WebViewMessageRouter(IMainFormContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Procesa el mensaje recibido del webview.
        /// </summary>
        public async Task RouteAsync(string messageJson)
        {
            // A message that arrives while an earlier one is still awaited is discarded, not
            // queued. For example, a second message posted while a folder dialog is open is lost.
            if (_isProcessing) return;
            _isProcessing = true;
            try
            {
                await RouteInternalAsync(messageJson);
            }
            finally
            {
                // Resetting the flag in finally keeps later messages from being ignored forever
                // when a handler throws.
                _isProcessing = false;
            }
        }

        private async Task RouteInternalAsync(string messageJson)
        {
            WebViewMessageEnvelope envelope;
            try
            {
                envelope = JsonConvert.DeserializeObject<WebViewMessageEnvelope>(messageJson);
            }
            catch (Exception parseEx)
            {
                // Malformed JSON is only logged; the message is dropped and the frontend receives
                // no reply.
                Logger.Logger.WriteLog(LoggerType.Error,
                    "JSON invalido desde WebView: " + parseEx.Message,
                    System.Reflection.MethodBase.GetCurrentMethod(), parseEx);
                return;
            }

            // The Type match is an exact, case-sensitive string comparison, and a type outside
            // these five cases is silently ignored.
            switch (envelope.Type)
            {
                case "Filtros":
                    await HandleFiltrosAsync(envelope);
                    break;
                case "WebViewMessage":
                    await HandleWebViewMessageAsync(envelope);
                    break;
                case "NativeDialog":
                    await HandleNativeDialogAsync(envelope);
                    break;
                case "jsRuntimeError":
                    HandleJsError(envelope);
                    break;
                case "Export":
                    await HandleExportAsync(envelope);
                    break;
            }
        }

        private async Task HandleExportAsync(WebViewMessageEnvelope envelope)
        {
            try
            {
                // The payload is cast to JToken, which relies on Newtonsoft having deserialized
                // the loosely typed Payload member as a JSON token.
                var filters = ((JToken)envelope.Payload).ToObject<CfdiSearchFilters>();
                // The filters are stored before exporting, so the context keeps the last requested
                // filters even if the export fails.
                _context.CurrentFilters = filters;
                var exportService = new CfdiExportService(_context);
                await exportService.ExportAsync(filters);
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex,
                    "HandleExportAsync: " + ex.Message);
                // Unlike the other handlers, export failures are also shown to the user through
                // "showError" with the exception message.
                await _context.SendToFrontendAsync("showError",
                    JsonConvert.SerializeObject(new
                    {
                        value = "Error al exportar: " + ex.Message
                    }));
            }
        }

        private async Task HandleFiltrosAsync(WebViewMessageEnvelope envelope)
        {
            try
            {
                // An envelope with no payload is accepted and does nothing.
                if (envelope.Payload != null)
                {
                    var filters = ((JToken)envelope.Payload).ToObject<CfdiSearchFilters>();
                    _context.CurrentFilters = filters;
                    var detailService = new DownloadDetailService(_context);
                    await detailService.LoadDetailsAsync(_context.CompanyGuid, filters);
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex,
                    "HandleFiltrosAsync: " + ex.Message);
            }
        }

        /// <summary>
        /// Atiende los dialogos nativos abiertos desde React y responde el path seleccionado.
        /// </summary>
        private async Task HandleNativeDialogAsync(WebViewMessageEnvelope envelope)
        {
            try
            {
                var message = ((JToken)envelope.Payload).ToObject<WebViewMessage>();
                string selectedPath = null;
                string providerType = message.providerType;
                // Any other providerType leaves selectedPath null, so no reply is sent.
                switch (providerType)
                {
                    case "FolderPopupManagerService":
                        selectedPath = await _context.ShowFolderDialogAsync();
                        break;
                    case "FilePopupManagerService":
                        selectedPath = await _context.ShowOpenFileDialogAsync(message.documentType);
                        break;
                }

                // A cancelled dialog yields a null or empty path, and nothing is sent back to the
                // frontend.
                if (!string.IsNullOrEmpty(selectedPath))
                {
                    // The reply echoes providerType and documentType, so the frontend can match
                    // the selected path to the request that opened the dialog.
                    await _context.SendToFrontendAsync("onNativeDialogResult",
                        JsonConvert.SerializeObject(new
                        {
                            type = message.providerType,
                            value = message.documentType,
                            data = selectedPath
                        }));
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "HandleNativeDialogAsync: " + ex.Message);
            }
        }

        /// <summary>
        /// Registra errores JavaScript reportados por React.
        /// </summary>
        private void HandleJsError(WebViewMessageEnvelope envelope)
        {
            // There is no local catch here, so a bad payload throws out through RouteAsync after
            // the flag is reset.
            var webViewMessage = ((JToken)envelope.Payload).ToObject<WebViewMessage>();
            Logger.Logger.WriteLog(LoggerType.Error, webViewMessage.value, System.Reflection.MethodBase.GetCurrentMethod(),
                new Exception(webViewMessage.value));
        }

        /// <summary>
        /// Los mensajes "WebViewMessage" (providerType) los atiende el formulario principal.
        /// </summary>
        private Task HandleWebViewMessageAsync(WebViewMessageEnvelope envelope)
        {
            // The whole envelope is serialized back to JSON for the form's own router. When
            // MainForm is not an frmMain, the message is dropped by returning a completed task.
            return _context.MainForm is Forms.frmMain form
                ? form.RouteWebMessageAsync(JsonConvert.SerializeObject(envelope))
                : Task.CompletedTask;
        }

        private string GetVisorUrl()
        {
            // Returns the endpoint only when SACIRunning is true and the endpoint is non-empty;
            // otherwise it returns an empty string.
            return _context.SACIRunning && !string.IsNullOrEmpty(_context.SACIEndpoint) ? _context.SACIEndpoint : string.Empty;
        }
    }
}
