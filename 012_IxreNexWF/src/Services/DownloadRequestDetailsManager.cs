/*
 * Drives the detail view of one download request in a WebView2-hosted page, and handles cancelling
 * it, refreshing the request table and opening the extra-parameters dialog. Each public method
 * follows the same pattern: it shows a loading panel through page script, calls the download proxy
 * on the main form with the current company's RFC, pushes results back as script calls, and on
 * failure logs, shows an error and usually rethrows. All page calls go through the WebView
 * captured at construction, so the page functions they name must already be loaded.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Logger;
using IxreNex.Models.Cliente;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using Newtonsoft.Json;
using IxreNex.Models.Storage.Data;
using IxreNex.WF.Forms;
using IxreNex.WF.Utils;
using IxreNex.WF.Model;
using IxreNex.ADD;
using System.Text.Json;
using IxreNex.Common;

namespace IxreNex.WF.Services
{
    public class DownloadRequestDetailsManager
    {
        /// <summary>
        /// Host form that supplies the download proxy, the current company and the web view
        /// manager.
        /// </summary>
        public frmMain _mainForm { get; set; }
        /// <summary>
        /// Captured once in the constructor, so a WebView later swapped in by the manager is not
        /// seen here.
        /// </summary>
        public Microsoft.Web.WebView2.WinForms.WebView2 _webView { get; set; }

        // ── Error Classification ─────────────────────────────────
        internal static (ErrorCategory Category, string UserMessage) ClassifyError(Exception ex)
        {
            // Maps an exception to a category and a user-facing Spanish message; only timeouts and
            // InvalidOperationException messages are inspected, and anything else falls to
            // Unknown.
            if (ex is TimeoutException)
                return (ErrorCategory.Timeout,
                        "El servidor no respondió a tiempo. Verifique la conexión e intente nuevamente.");

            if (ex is InvalidOperationException ioe)
            {
                // The null fallback lets the substring checks below run without a null guard.
                var msg = ioe.Message ?? string.Empty;

                // Order matters: a message containing both "reconectar" and "no está listo" is
                // classified as ConnectionFailed, because this test runs first.
                if (msg.IndexOf("reconectar", StringComparison.OrdinalIgnoreCase) >= 0)
                    return (ErrorCategory.ConnectionFailed,
                            "No se pudo conectar al servidor. Verifique que el servicio esté ejecutándose.");

                // For example, an InvalidOperationException whose message contains "El servicio de
                // descarga" (any case) yields ServerUnavailable.
                if (msg.IndexOf("no está listo", StringComparison.OrdinalIgnoreCase) >= 0
                    || msg.IndexOf("servicio de descarga", StringComparison.OrdinalIgnoreCase) >= 0)
                    return (ErrorCategory.ServerUnavailable,
                            "El servicio de descarga no está disponible. Reintente en unos segundos.");
            }

            // Also reached by an InvalidOperationException whose message matches none of the
            // substrings above.
            return (ErrorCategory.Unknown,
                    "Error al cargar documentos. Intente nuevamente.");
        }

        public DownloadRequestDetailsManager(frmMain frm)
        {
            _mainForm = frm;
            // Requires the main form's web view manager to already hold its WebView.
            _webView = _mainForm._webViewManager.WebView;
        }

        public async Task LoadRequestDetailsAsync(Guid guidCompany, string _id, CfdiSearchFilters Filtros)
        {
            // Diagnostic stopwatch for load timing
            var sw = Stopwatch.StartNew();
            DownloadDetail Detail = null;
            // Any failure in the try block is logged, classified for the user and rethrown, and
            // the loading panel is hidden in the finally block either way.
            try
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cargando documentos')");

                //Mostramos la solicitud seleccionada por el usuario
                await _webView.CoreWebView2.ExecuteScriptAsync($"HighLightTable({JsonConvert.SerializeObject(_id)})");
                
                int downloadID;
                // A non-numeric id is not rejected: TryParse leaves downloadID at 0 and the
                // request is still sent with 0.
                int.TryParse(_id, out downloadID);
                var sw1 = Stopwatch.StartNew();
                Detail = await _mainForm._clientDownloadProxyRequest.LoadRequestDetails(
                    _mainForm.CurrentCompany.CompanyData.RFC, guidCompany, downloadID, Filtros);
                sw1.Stop();

                // A null detail becomes a plain Exception, which ClassifyError reports as Unknown.
                if (Detail == null)
                    throw new Exception("Error al intentar obtener el detalle de documentos");

                var sw2 = Stopwatch.StartNew();
                // Passes the select-all flag and the UUID exceptions so the generated table
                // reflects the user's current selection.
                var metadataExcelData = Detail.Records.GenerateMetadataTable(
                    Filtros.isSelectAll, Filtros.uuidExceptions);
                sw2.Stop();

                var idHtml = JsonConvert.SerializeObject(_id);

                var total = Detail.TotalRecords.ToString();
                var pageSize = Detail.pageSize.ToString();

                // The metadata text is inserted unquoted, so it must already be valid script text;
                // with id "15", 120 records and a page size of 50, the call reads
                // initializeDatatableDetails(<data>, "15", 120, 50);
                var script = $"initializeDatatableDetails(" +
                              $"{metadataExcelData}, " +
                              $"{idHtml}, " +
                              $"{total}, " +
                              $"{pageSize});";

                var sw3 = Stopwatch.StartNew();
                await _webView.CoreWebView2.ExecuteScriptAsync(script);
                sw3.Stop();

                sw.Stop();
                // Logs the proxy call, table-build and script times separately alongside the
                // overall total.
                UIPerfLogger.Log($"[DIAG-PERF] LoadRequestDetails: SignalR={sw1.ElapsedMilliseconds}ms Build={sw2.ElapsedMilliseconds}ms WebView={sw3.ElapsedMilliseconds}ms TOTAL={sw.ElapsedMilliseconds}ms (Id:{_id})");
            }
            catch (Exception ex)
            {
                //En caso de error mostramos un mensaje a través de una alerta
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");

                Logger.Logger.WriteLog(LoggerType.Error, $"Error al mostrar los documentos descargados: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
                var (category, userMessage) = ClassifyError(ex);
                await _webView.CoreWebView2.ExecuteScriptAsync($"showError({JsonConvert.SerializeObject(userMessage)})");

                // Rethrows so the caller also sees the failure after the page has shown its
                // message.
                throw;
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }

        public async Task CancelDownloadRequest(Guid guidCompany, string _id, CfdiSearchFilters Filtros)
        {
            try
            {
                // The id is parsed with int.Parse inside the try block, so a non-numeric id throws
                // a FormatException and takes the error path below.
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cancelando solicitud')");

                // Call server to cancel the download request
                await _mainForm._clientDownloadProxyRequest.CancelDownloadRequest(
                    _mainForm.CurrentCompany.CompanyData.RFC,
                    guidCompany,
                    int.Parse(_id));

                // Close the modal confirmation
                await _webView.CoreWebView2.ExecuteScriptAsync("closeModalConfirmCancel()");
            }
            catch (Exception ex)
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
                Logger.Logger.WriteLog(LoggerType.Error, $"Error al cancelar la solicitud: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod(), ex, "");

                // Close modal if there was an error
                await _webView.CoreWebView2.ExecuteScriptAsync("closeModalConfirmCancel()");
                // Unlike the detail load, this error text is fixed and does not go through
                // ClassifyError.
                await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede cancelar la solicitud. Intente nuevamente.')");
                throw;
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }

        public async Task RefreshRequest(Guid guidCompany)
        {
            var executeProcessResult = new ExecuteProcessResult();
            try
            {
                // With no company loaded, the method returns without refreshing or reporting
                // anything.
                if (_mainForm.CurrentCompany.HasCompany)
                {
                    executeProcessResult.RefreshRequestPanel = true;
                    // A new table manager is built for each call, with the same main form as its
                    // source.
                    await new DownloadRequestTableManager(_mainForm).RefreshDownloadRequestsTable(guidCompany);
                }
            }
            catch (Exception ex)
            {
                //En caso de error mostramos un mensaje a través de una alerta
                Logger.Logger.WriteLog(LoggerType.Error, $"Error al actualizar la tabla de solicitudes: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
                await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede actualizar la tabla de solicitudes. Intente nuevamente.')");

                throw;
            }
        }

        public async Task ShowExtraParamsDialog(Guid guidCompany, UuidSelectionResult uuidSelJson, CfdiSearchFilters Filtros, bool SACIRunning)
        {
            try
            {
                // The company lookup runs first, so a missing company is reported before the
                // request id is parsed or looked up.
                var company = await _mainForm._clientDownloadProxyRequest.GetCompanyData(_mainForm.CurrentCompany.CompanyData.RFC, guidCompany);
                // Company existence is checked before the request so a missing company is reported
                // first.
                if (company == null)
                    throw new Exception("La empresa no existe, no se han enviado sus datos de conexión o no fue cargada correctamente.");

                // The request the page's message names (Filtros.Id).
                var download = await _mainForm._clientDownloadProxyRequest.GetRequestById(_mainForm.CurrentCompany.CompanyData.RFC, guidCompany, int.Parse(Filtros.Id));
                if (download == null)
                    throw new Exception("La descarga no existe, no se han enviado sus datos de conexión o no fue cargada correctamente.");
                // The request's GUID, rather than its numeric id, is what the document lookup
                // needs.
                Guid guidRequest = download.DownloadGUID;

                var documents = await _mainForm._clientDownloadProxyRequest.GetDownloadRequestDocuments(
                    _mainForm.CurrentCompany.CompanyData.RFC,
                    guidCompany,
                    guidRequest,
                    Filtros);
                // Documents whose UUID appears in the page's list are excluded here; the remaining
                // documents become the dialog's selected set.
                var selectedDocs = documents.Where(d => uuidSelJson.uuids.Contains(d.Uuid.ToString()) == false).ToList();

                // The listed documents are split into parallel lists of UUID strings, XML URLs,
                // PDF URLs and GUIDs, which are handed to the dialog.
                var skippedDocs = documents.Where(d => uuidSelJson.uuids.Contains(d.Uuid.ToString())).ToList();
                var skippedUuids = skippedDocs.Select(d => d.Uuid.ToString()).ToList();
                var skippedXmls = skippedDocs.Select(d => d.UrlXml).ToList();
                var skippedPdfs = skippedDocs.Select(d => d.UrlPdf).ToList();
                var skippedGuids = skippedDocs.Select(d => d.Uuid).ToList();

                frmExtraParameter frm_extra_parameters = new frmExtraParameter(_mainForm.CurrentCompany,
                                                                               skippedUuids,
                                                                               skippedXmls,
                                                                               skippedPdfs,
                                                                               skippedGuids,
                                                                               Filtros.isSelectAll,
                                                                               SACIRunning);
                frm_extra_parameters._selectedDownloadRequest = download;
                frm_extra_parameters._selectedDocumentRequest = selectedDocs;
                frm_extra_parameters.cfdiSearchFilters = Filtros;
                frm_extra_parameters.currentGuidId = guidCompany;
                frm_extra_parameters._companyData = company;
                frm_extra_parameters._downloadProxy = _mainForm._clientDownloadProxyRequest;
                // Shown modally, so the method does not finish until the dialog closes.
                frm_extra_parameters.ShowDialog();
            }
            catch (Exception ex)
            {
                //En caso de error mostramos un mensaje a través de una alerta
                Logger.Logger.WriteLog(LoggerType.Error, $"Error al mostrar los parámetros extras: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
                // The raw exception message is JSON-encoded so quotes in it cannot break the
                // script string.
                await _webView.CoreWebView2.ExecuteScriptAsync($"showError({JsonConvert.SerializeObject(ex.Message)})");

                // Only ArgumentException and its subclasses, such as ArgumentNullException from
                // int.Parse(null), reach the caller; any other error, including FormatException,
                // ends here after the page has shown it.
                if (ex is ArgumentException)
                    throw;

                return;
            }
        }
    }
}
