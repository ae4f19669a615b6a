/*
 * Dispatches JSON messages posted by the hosted WebView2 page to actions of the main form.
 * WebView_WebMessageReceived passes the raw text to RouteWebMessageAsync, which reads the
 * envelope's Type. "Export" and unrecognised types go to _router unchanged, "Filtros" stores the
 * user's search filters and reloads request details, and "jsRuntimeError" is logged as a warning.
 * "WebViewMessage" switches a second time on the payload's providerType. The filtros field is
 * state shared across messages: "Filtros", "BaseLoadListService" and "DisableProcess" write it and
 * hand it to DownloadRequestDetailsManager. Work that creates or shows forms is posted to the main
 * form with BeginInvoke so that it runs on the UI thread.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Web.WebView2.Core;
using IxreNex.Models.Cliente;
using IxreNex.Models.Storage.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxreNex.Logger;
using IxreNex.WF.Services;
using IxreNex.WF.Model;
using IxreNex.Common;
using IxreNex.Models.SACI;

namespace IxreNex.WF.Forms
{
    public partial class frmMain : Form, IxreNex.WF.Communication.IDownloadFormHandler
    {
        /// <summary>
        /// Entry point for WebView2 messages. Because it is async void, the event returns to
        /// WebView2 at the first incomplete await while routing carries on.
        /// </summary>
        private async void WebView_WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // TryGetWebMessageAsString reads the message that the page posted as a string, and
            // that text is handed on as the envelope JSON.
            await RouteWebMessageAsync(e.TryGetWebMessageAsString());
        }

        /// <summary>
        /// Takes the raw envelope JSON and picks a branch from its Type. For Export and unknown
        /// types the whole text, not only the payload, is forwarded to _router.
        /// </summary>
        internal async Task RouteWebMessageAsync(string messageJson)
        {

            // Payload is later cast to JToken, which relies on Newtonsoft leaving an untyped
            // property as a JToken, to be converted per branch with ToObject.
            IxreNex.WF.Model.WebViewMessageEnvelope envelope = JsonConvert.DeserializeObject<IxreNex.WF.Model.WebViewMessageEnvelope>(messageJson);
            string type = envelope.Type;

            switch (type)
            {
                // Menú Export
                case "Export":
                    try
                    {
                        // The router gets the complete envelope text. Any exception from it is
                        // logged with the method name as a prefix and does not leave this branch.
                        await _router.RouteAsync(messageJson);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                    }

                    break;

                // Recibe filtros establecidos por el usuario en interfaz WEB
                case "Filtros":
                    try
                    {
                        // A null Payload skips the whole branch silently, and the previous filtros
                        // stay in place.
                        if (envelope.Payload != null)
                        {
                            // Replaces the shared filtros object as a whole. Its Id names the
                            // request whose details are loaded, and the same object is reused
                            // later by BaseLoadListService and DisableProcess.
                            filtros = ((JToken)envelope.Payload).ToObject<CfdiSearchFilters>();
                            // A fresh manager is built for each message and given the form, then
                            // loads details for the current guidCompany using the new filters.
                            DownloadRequestDetailsManager downloadPackageDetailsManager = new DownloadRequestDetailsManager(this);
                            await downloadPackageDetailsManager.LoadRequestDetailsAsync(guidCompany, filtros.Id, filtros);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                    }
                    break;
                    
                // The payload is converted to WebViewMessage. Its documentType carries a different
                // meaning in each case below: a company Guid in the company cases, a request id in
                // the list cases, and a path in AbrirArchivo.
                case "WebViewMessage":
                    //Mensajes a ejecutar directamente desde el WebView2
                    var msg = ((JToken)envelope.Payload).ToObject<WebViewMessage>();
                    string providerType = msg.providerType;

                    switch (providerType)
                    {
                        case "CompaniesListLoad":
                            // Task.Run only queues the UI work. BeginInvoke returns as soon as the
                            // delegate is posted, so this await finishes before the companies list
                            // has loaded. If GetMainForm returns null, nothing is shown.
                            await Task.Run(() =>
                            {
                                try
                                {
                                    // The async lambda becomes an async void MethodInvoker. Its
                                    // own try is the only place that catches failures from
                                    // building and loading the list.
                                    GetMainForm()?.BeginInvoke((MethodInvoker)(async () =>
                                    {
                                        try
                                        {
                                            frmCompaniesList companiesList = new frmCompaniesList();
                                            await companiesList.LoadCompaniesListTable(this);
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al lanzar el formulario: {ex.Message}".Trim());
                                        }
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    // This outer catch only covers posting to the form, for
                                    // example a BeginInvoke call made before the form's handle
                                    // exists.
                                    ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al lanzar el formulario: {ex.Message}".Trim());
                                }
                            });
                            break;
                        case "ManageDownloaderProvider":
                            // Showing the download form runs on a thread-pool thread with
                            // documentType and value passed through unchanged.
                            await Task.Run(() => ManageDownloadFormShow(msg.documentType, msg.value));
                            break;
                        case "ManageVisorProvider":
                            {
                                // The SACI status query completes before the visor launch is
                                // queued.
                                SaciAvailabilityResult result = await GetSaciStatusAsync();
                                var saciStatus = result;
                                result = null;

                                await Task.Run(() =>
                                {
                                    try
                                    {
                                        GetMainForm()?.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            try
                                            {
                                                // A new launcher is created each time and given the
                                                // form, the company Guid and the form's SACIRunning
                                                // and SACIEndpoint values.
                                                VisorLauncher visorLauncher = new VisorLauncher();
                                                visorLauncher.LaunchVisor(this, guidCompany, SACIRunning, SACIEndpoint);
                                            }
                                            catch (Exception ex)
                                            {
                                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                                            }
                                        }));
                                    }
                                    catch (Exception ex)
                                    {
                                        ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al lanzar el formulario: {ex.Message}");
                                    }
                                });
                                break;
                            }
                        case "CompanyConfigurationManagerService":
                            try
                            {

                                // Guid.Parse throws FormatException when documentType is not a
                                // Guid. The catch logs it and no profile is loaded.
                                await _companyProfileService.LoadCompanyProfile(_webViewManager.WebView, Guid.Parse(msg.documentType));
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                            }
                            break;
                        case "Ayuda":
                            // Opens the help documentation through the same AbrirRecurso helper
                            // that AbrirArchivo uses.
                            AbrirRecurso("https://docs.example/Manuales/MR_XML_LINEA/index.htm#");
                            break;
                        case "Exit":
                            // Close raises the form's closing events, which are able to cancel the
                            // close.
                            this.Close();
                            break;
                        case "About":
                            // documentType is passed to About as is, and the call is awaited
                            // before the branch ends.
                            await About(msg.documentType);
                            break;
                        case "CompanyFavoriteService":
                            try
                            {
                                CompanyGridManager companyGridManager = new CompanyGridManager(this);
                                // The company Guid comes from documentType, and a parse or toggle
                                // failure is logged without reaching the page.
                                await companyGridManager.ToggleCompanyFavoriteStatus(Guid.Parse(msg.documentType));
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                            }
                            break;
                        case "CompaniesEnable":
                            try
                            {
                                CompanyGridManager companyGrid = new CompanyGridManager(this);
                                // Same pattern as the favourite toggle, but it switches the
                                // company's enabled state instead.
                                await companyGrid.ToggleCompanyEnable(Guid.Parse(msg.documentType));
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                            }
                            break;
                        case "CompaniesDelete":
                            try
                            {
                                // value holds a JSON CompanyActionData and documentType holds the
                                // company Guid. Both are parsed before ToggleCompanyDelete, so if
                                // either parse throws, the delete is not called.
                                var data = JsonConvert.DeserializeObject<CompanyActionData>(msg.value);
                                var manager = new CompanyGridManager(this);

                                await manager.ToggleCompanyDelete(Guid.Parse(msg.documentType), data);
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                            }
                            break;
                        case "CompanySelection":
                            // Guid.Parse runs inside the Task.Run lambda, so a bad Guid surfaces
                            // as an exception from this await. The second argument is always false
                            // here.
                            await Task.Run(() => ManageCompanySelectionService(Guid.Parse(msg.documentType), false));
                            break;
                        case "CompanyCreationService":
                            await Task.Run(() => ManageCompanyCreationService(msg.documentType));
                            break;
                        case "CompanyCreationModalService":
                            // The modal call runs once. A failure is kept in exception and handled
                            // after the loop, which both logs it and shows an error in the page.
                            Exception exception = null;

                            for (int i = 1; i <= 1; i++)
                            {
                                try
                                {
                                    await _companyProfileService.ShowCompanyPropertiesModal(_webViewManager.WebView);
                                    exception = null;
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    exception = ex;
                                }
                            }

                            if (exception != null)
                            {
                                var ex = exception;
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al lanzar el formulario Nueva Empresa: {ex.Message}");
                                // Calls the page's showError function so the user sees that the
                                // New Company form could not open. This needs showError to be
                                // defined in the loaded page.
                                await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync(@"showError('No se puede mostrar el formulario de Nueva Empresa. Intente nuevamente.')");
                            }

                            break;
                        case "UpdateCompanyCreationModalService":
                            try
                            {
                                CompanyGridManager companyGridManager = new CompanyGridManager(this);
                                // Rebuilds the company table after the creation modal reports a
                                // change.
                                await companyGridManager.ReloadCompanyTable();
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al actualizar el Gestor de Empresas: {ex.Message}".Trim());
                            }
                            break;
                        case "FilePopupManagerService":
                            try
                            {
                                // The file dialog runs on an STA thread, because WinForms file
                                // dialogs need one. documentType is passed both to the dialog and
                                // to the validation that follows.
                                string dedicatedFilePath = await ShowOpenFileDialogInSTAThreadAsync(msg.documentType);

                                // A null or empty path skips validation, so nothing is sent back
                                // to the page.
                                if (!string.IsNullOrEmpty(dedicatedFilePath))
                                {
                                    await _companyProfileService.SelectFielFileAndValidateAsync(_webViewManager.WebView, msg.documentType, dedicatedFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"Error en FilePopupManagerService: {ex.Message}");
                            }
                            break;
                        case "FolderPopupManagerService":
                            try
                            {
                                // The folder dialog also runs on an STA thread, and a null or
                                // empty result sends nothing to the page.
                                string folder = await ShowFolderDialogInSTAThreadAsync();

                                if (!string.IsNullOrEmpty(folder))
                                {
                                    _companyProfileService.SelectFolderAndSendToScriptAsync(_webViewManager.WebView, folder);
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"Error en FolderPopupManagerService: {ex.Message}");
                            }

                            break;
                        case "BaseLoadListService":
                            try
                            {
                                // filtros is created on demand, so this branch works even before
                                // any "Filtros" message has arrived.
                                if (this.filtros == null)
                                {
                                    this.filtros = new CfdiSearchFilters();
                                }

                                // Sets the request id and resets to page 1, so that each newly
                                // opened list starts on its first page.
                                filtros.Id = msg.documentType;
                                filtros.pageNumber = 1;
                                // hasMetadata is a nullable bool, and only an explicit true
                                // counts. For example, null or false takes the empty-table path
                                // and no details are loaded.
                                bool hasMetadataValue = msg.hasMetadata.HasValue && msg.hasMetadata.Value == true;
                                if (!hasMetadataValue)
                                {
                                    // Initialises the page's details table with an empty array for
                                    // this request id. The break leaves the switch without calling
                                    // the manager.
                                    await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync($"initializeDatatableDetails([], '{msg.documentType}', 0, 100);");
                                    break;
                                }
                                else
                                {
                                    var downloadPackageDetailsManager = new DownloadRequestDetailsManager(this);
                                    // Loads the request's details with the freshly reset filtros
                                    // for the current company.
                                    await downloadPackageDetailsManager.LoadRequestDetailsAsync(guidCompany, msg.documentType, filtros) ;
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error Interno: {ex.Message}");
                            }
                            break;
                        case "DisableProcess":
                            try
                            {
                                // Needs filtros to have been set by an earlier Filtros or
                                // BaseLoadListService message. If it is null, the
                                // NullReferenceException is caught and logged, and no cancel is
                                // sent.
                                this.filtros.Id = msg.documentType;
                                var downloadPackageDetailsManager = new DownloadRequestDetailsManager(this);
                                // The cancel receives the company, the request id and the shared
                                // filters, whose Id has just been set to the same request.
                                await downloadPackageDetailsManager.CancelDownloadRequest(guidCompany, msg.documentType, filtros);
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error Interno: {ex.Message}");
                            }
                            break;
                        case "RefreshRequestListService":
                            {
                                try
                                {
                                    // The refresh runs only when a company is selected. Otherwise
                                    // the message is ignored.
                                    if (CurrentCompany.HasCompany)
                                    {
                                        var manager = new DownloadRequestDetailsManager(this);
                                        await manager.RefreshRequest(guidCompany);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error Interno: {ex.Message}");
                                }
                                break;
                            }
                        case "AbrirArchivo":
                            // documentType is treated as the path or address of the resource to
                            // open.
                            AbrirRecurso(msg.documentType);
                            break;
                        case "ExtraParameterHandler":
                            {
                                try
                                {
                                    // Gets the SACI status first, then asks the page for its
                                    // selected UUIDs through the getSelectedUuidsInfo script.
                                    var saciStatus = await GetSaciStatusAsync();
                                    string adittionalParametersString = await _webViewManager.WebView.CoreWebView2
                                        .ExecuteScriptAsync($"getSelectedUuidsInfo()");

                                    // ExecuteScriptAsync returns its result JSON-encoded, so a
                                    // string result arrives quoted with escaped quotes. For
                                    // example, "{\"a\":1}" becomes {"a":1} after Trim and Replace,
                                    // which System.Text.Json then parses.
                                    UuidSelectionResult uuidsObject = System.Text.Json.JsonSerializer.Deserialize<UuidSelectionResult>(adittionalParametersString.Trim('"').Replace("\\\"", "\""));

                                    // The form is built on the UI thread. uuidsObject,
                                    // documentType and saciStatus are captured by the lambda, and
                                    // the post is not awaited.
                                    GetMainForm()?.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        try
                                        {
                                            frmExtraParameter extraParameterForm = new frmExtraParameter();
                                            extraParameterForm.HandleDownloadCommand(this, uuidsObject, msg.documentType, saciStatus);
                                        }
                                        catch (Exception ex)
                                        {
                                            ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}{ex.Message}".Trim());
                                        }
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Fallo al lanzar el formulario de Datos Adicionales: {ex.Message}".Trim());
                                }
                                break;
                            }
                        // An unrecognised providerType is ignored without logging.
                        default:
                            break;
                    }
                    break;
                case "jsRuntimeError":
                    // The payload is read as WebViewMessage, and its value carries the JavaScript
                    // error text.
                    var exceptionDetailString = ((JToken)envelope.Payload).ToObject<WebViewMessage>();

                    // Logs the error as a warning, together with a new Exception that wraps the
                    // same text, because the page error has no .NET exception of its own.
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Warning, exceptionDetailString.value, MethodBase.GetCurrentMethod(), new Exception(exceptionDetailString.value));

                    break;
                default:
                    // Unknown types go to the router as well, and here there is no try, so a
                    // router exception propagates to the caller.
                    await _router.RouteAsync(messageJson);
                    break;
            }
        }
    }
}
