/*
 * Drives the company grid in a WebView2 page. Each operation calls the company service through a
 * proxy, checks the text reply with IsServiceErrorResponse, and pushes the result into the page by
 * running JavaScript functions such as addRowToTable, loadingPanel, showError and showsnackbar.
 * The main form and its WebView are taken once in the constructor and shared by every method.
 * Selecting a company also writes the form's current-company state, starts validations and
 * download-table loads, and may start the automatic process. Most operations show the loading
 * panel first and hide it in a finally block; failures are logged, reported in the page and
 * rethrown to the caller.
 */
using ClosedXML;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Utils;
using IxreNex.WF.Communication;
using IxreNex.WF.Forms;


namespace IxreNex.WF.Services
{
    /// <summary>
    /// Holds no grid data of its own: the rows live in the page, and selection state lives on the
    /// main form.
    /// </summary>
    public class CompanyGridManager
    {
        /// <summary>
        /// These proxy fields hold the references the form had at construction; if the form later
        /// assigns new proxy objects to its own fields, these fields keep the old ones.
        /// </summary>
        private DownloadServiceProxy _clientDownloadProxyRequest;
        private CompanyServiceProxy _clientCompanyProxyRequest;
        private ADDServiceProxy _clientADDProxyRequest;
        /// <summary>
        /// Set by the constructor and used by the selection and reload paths to read and write the
        /// form's company state, buttons and helper methods.
        /// </summary>
        public frmMain _mainForm { get; set; }
        /// <summary>
        /// Every script call in this class goes through this control's CoreWebView2, which is null
        /// until the control has finished initializing, so methods must not run before that.
        /// </summary>
        public Microsoft.Web.WebView2.WinForms.WebView2 _webView { get; set; }

        /// <summary>
        /// The form's _webViewManager must already exist, because its WebView is read here; a null
        /// manager makes the constructor throw.
        /// </summary>
        public CompanyGridManager(frmMain frm)
        {
            _clientDownloadProxyRequest = frm._clientDownloadProxyRequest;
            _clientCompanyProxyRequest = frm._clientCompanyProxyRequest;
            _clientADDProxyRequest = frm._clientADDProxyRequest;
            _webView = frm._webViewManager.WebView;
            this._mainForm = frm;
        }

        /// <summary>
        ///     Verifica si la respuesta del servicio es un mensaje de error generado en el catch del servicio.
        /// </summary>
        internal static bool IsServiceErrorResponse(string respuesta, string nombreMetodo)
        {
            // A null or empty reply counts as an error, so callers never pass empty text on to the
            // page.
            if (string.IsNullOrEmpty(respuesta))
            {
                return true;
            }
            // The match is an ordinal, case-sensitive prefix test: with nombreMetodo
            // "GetAllCompaniesWithStatus", a reply starting "Error en GetAllCompaniesWithStatus"
            // returns true, but one starting "error en" returns false.
            return respuesta.StartsWith($"Error en {nombreMetodo}", StringComparison.Ordinal);
        }

        /// <summary>
        /// Uses the proxy passed in rather than the stored field. shouldShowError only controls the
        /// page message; the exception is rethrown either way.
        /// </summary>
        public async Task RefreshCompanyTable(CompanyServiceProxy _clientCompanyProxyReq, bool shouldShowError = true)
        {
            string respuesta = string.Empty;

            try
            {
                try
                {
                    await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cargando Gestor de Empresas')");

                    respuesta = await _clientCompanyProxyReq.GetAllCompaniesWithStatus();
                    // An error reply is turned into an exception so the same catch block handles
                    // both service errors and transport failures.
                    if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.GetAllCompaniesWithStatus)))
                    {
                        throw new Exception(respuesta);
                    }

                    // The reply is escaped so it can sit inside a single-quoted JavaScript string:
                    // a reply of [{"a":"b"}] becomes [{\"a\":\"b\"}], and the page then rebuilds
                    // the object with JSON.parse.
                    string escapedJson = HttpUtility.JavaScriptStringEncode(respuesta);
                    string script = $"addRowToTable(JSON.parse('{escapedJson}'))";
                    await _webView.CoreWebView2.ExecuteScriptAsync(script);
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"Error al mostrar el Gestor de Empresas: {ex.Message}");

                    if (shouldShowError)
                    {
                        await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede mostrar el Gestor de Empresas. Intente nuevamente.')");
                    }

                    // The catch runs before the finally, so the page shows the error first, then
                    // hides the loading panel, and only then does the exception reach the caller.
                    throw;
                }
            }
            finally
            {
                // Hides the panel on success and on failure alike, so a failed load never leaves
                // the page blocked.
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }

        /// <summary>
        /// Unlike RefreshCompanyTable, this always shows an error on failure and uses the stored
        /// proxy.
        /// </summary>
        public async Task ReloadCompanyTable()
        {
            string respuesta = string.Empty;

            try
            {
                try
                {
                    await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cargando Gestor de Empresas')");

                    // The migration call is awaited before the list is fetched, so the table is
                    // drawn from data read after the migration step has finished.
                    await _mainForm._clientADDProxyRequest.StartMigrationToCompanies(null);

                    respuesta = await _clientCompanyProxyRequest.GetAllCompaniesWithStatus();

                    if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.GetAllCompaniesWithStatus)))
                    {
                        throw new Exception(respuesta);
                    }

                    // The reply is placed into the script as a JavaScript expression, without
                    // escaping or JSON.parse, so it must be a valid JSON literal for the call to
                    // run.
                    await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({respuesta})");
                }
                catch (Exception ex)
                {
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al actualizar el Gestor de Empresas: {ex.Message}", MethodBase.GetCurrentMethod(), ex);

                    await _webView.ExecuteScriptAsync("showError('No se puede actualizar el Gestor de Empresas. Intente nuevamente.')");

                    throw;
                }
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }

        /// <summary>
        /// Este método sirve para seleccionar una empresa, esto es necesario para poder asignarle una empresa a un consumidor directo
        /// </summary>
        public async Task SelectCompanyAndValidate(Guid guidCompany, bool showLoadingPanel = true)
        {
            // Neither stopwatch is started or read in this method.
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch stopwatchGeneral = new System.Diagnostics.Stopwatch();

            try
            {
                try
                {
                    // showLoadingPanel only decides whether the panel is shown; the finally block
                    // hides it in every case.
                    if (showLoadingPanel)
                    {
                        await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Selecciona Empresa')");
                    }

                    SelectCompanyAndValidate selectCompanyAndValidate = await _clientCompanyProxyRequest.SelectCompanyAndValidate(guidCompany);

                    eAcceso eAccesoCurrent = selectCompanyAndValidate.eAcceso;

                    // The selected GUID is stored on the form before the reply data is read, so it
                    // stays recorded even if a later step throws.
                    _mainForm.GuidCompanySelected = guidCompany;
                    _mainForm._currentCompany.CompanyGuid = guidCompany;

                    // The reply's data must be a JSON array. Each entry needs CompanyGuid, RFC,
                    // Alias and Data, and a CompanyGuid that isn't a valid GUID makes Guid.Parse
                    // throw into the catch below.
                    var companies = JArray.Parse(selectCompanyAndValidate.data.ToString());

                    foreach (JToken company in companies)
                    {
                        // Entries are added to whatever CompaniesList already holds; this method
                        // does not clear the list first.
                        _mainForm.CompaniesList.Add(new CompaniesData
                        {
                            CompanyGuid = Guid.Parse(company["CompanyGuid"].Value<string>()),
                            RFC = company["RFC"].Value<string>(),
                            Alias = company["Alias"].Value<string>(),
                            Data = company["Data"].Value<string>()
                        });
                    }

                    if (selectCompanyAndValidate.currentCompany != null)
                    {
                        _mainForm.CurrentCompany = new CurrentCompany(selectCompanyAndValidate.currentCompany);

                        if (!string.IsNullOrEmpty(this._mainForm.CurrentCompany.CompanyData?.RFC))
                        {
                            // Captured in a local so the background tasks keep this instance even
                            // if CurrentCompany is later set to null, as the Denegado branch does.
                            CompaniesData company = _mainForm.CurrentCompany.CompanyData;

                            //FIEL VALIDATOR
                            _ = Task.Run(async () =>
                            {
                                // Each background task catches its own exceptions and only reports
                                // them, because nothing awaits these tasks and their failures
                                // would otherwise go unseen.
                                try
                                {
                                    await _mainForm.FielValidatorOpenCompany(company);
                                }
                                catch (Exception ex)
                                {
                                    ExceptionManager.ManageException(ex, "FielValidatorOpenCompany background", "");
                                }
                            });

                            //FE KEY VALDIATOR
                            _ = Task.Run(async () =>
                            {
                                try
                                {
                                    await _clientCompanyProxyRequest.ValidateAndUpdateSchemas(company.CompanyGuid);
                                }
                                catch (Exception ex)
                                {
                                    ExceptionManager.ManageException(ex, "ValidateAndUpdateSchemas background", "");
                                }
                            });

                            _mainForm.SearchCurrentMetadataDB();
                        }
                    }

                    // Awaited, unlike the two validations above, so selection does not continue
                    // until this check completes.
                    await _mainForm.FielValidationAsync();

                    // The GUID's default text form holds only hex digits and hyphens, so it needs
                    // no escaping inside the quotes.
                    var scriptEmpresaE = "mostrarEmpresaE('" + guidCompany + "');";
                    await _webView.CoreWebView2.ExecuteScriptAsync(scriptEmpresaE);

                    // procesoRealizado records whether the automatic-process status check has
                    // already run, so the Permitido branch of the switch below does not call it a
                    // second time.
                    bool procesoRealizado = false;
                    if (eAccesoCurrent == eAcceso.Permitido)
                    {
                        //Consultar estado de tareas
                        if (!procesoRealizado)
                        {
                            await _mainForm.verificarEstadoProcesoAutomaticoAsync();
                            procesoRealizado = true;
                        }

                        //Obtener la siguiente tarea ( asociado a proceso automático)
                        if (!procesoRealizado)
                        {
                            await _mainForm.obtenerSiguienteTareaAsync();
                            procesoRealizado = true;
                        }
                    }

                    //Inicia ciclo del proceso automatico
                    if (eAccesoCurrent == eAcceso.Permitido)
                    {
                        // The timer runs on the thread pool and is not awaited, so selection goes
                        // on while it runs, and its exceptions do not reach this method's catch.
                        Task.Run(() => _mainForm.TimerProcessAutomatic()).ConfigureAwait(false);//Ya no se awaitea, aqui puede ser un background
                    }

                    // A new table manager is made on each selection; it is used only in the
                    // Permitido branch.
                    DownloadRequestTableManager requestTableManager = new DownloadRequestTableManager(_mainForm);
                    Task loadTableTask = null;
                    Task LoadDowloadRequestTablesTask = null;

                    // Only the "RFC" value of the first entry in the reply data is passed to the
                    // page. It is inserted into the call as the token's JSON text.
                    _webView.CoreWebView2.ExecuteScriptAsync("updateCurrentCompanyRowText(" + companies[0]["RFC"].ToString(Newtonsoft.Json.Formatting.None) + " )");

                    // CurrentCompany is read here without a null check, so this path relies on a
                    // company having been set from the reply or by an earlier selection.
                    if (eAccesoCurrent == eAcceso.MesAbierto)
                    {
                        bool mesAbierto = false;
                        var messageAlertCompany = new MessageAlertCompany(mesAbierto, _mainForm.CurrentCompany.CompanyData?.MesRecepcion, _webView);

                        // The alert check is started and not awaited, so it runs alongside the
                        // rest of the selection.
                        _ = messageAlertCompany.CheckIfMesActualAbieroTask();
                    }

                    // Only Denegado and Permitido have branches; any other access value,
                    // MesAbierto included, skips the switch.
                    switch (eAccesoCurrent)
                    {
                        case eAcceso.Denegado:
                            // Denied access disables the company on the service: the current
                            // company is sent with its FIEL name cleared, the page is told why,
                            // and the form's current company is then cleared.
                            CompanyActionData companyActionData = new CompanyActionData
                            {
                                currentCompany = _mainForm.CurrentCompany
                            };

                            companyActionData.companyData.sdusFIELNom = null;
                            companyActionData.companyGuid = _mainForm.CurrentCompany.CompanyGuid;

                            await _clientCompanyProxyRequest.DesactiveCompanyByFielMissing(JsonLib.SerializeObject(companyActionData), _mainForm.CurrentCompany.CompanyGuid);

                            await _webView.CoreWebView2.ExecuteScriptAsync("showsnackbar(\"" + "Se desactivó la empresa por no tener FIEL asociada.\", \"error\", 6000);");

                            // Clearing CurrentCompany here also makes the LoadContentAsync check
                            // below fail, so no content is loaded for a denied company.
                            _mainForm.CurrentCompany = null;
                            // Both switch branches flip this button's checked state rather than
                            // setting a fixed value.
                            _mainForm.btnHideDownlRequest.Checked = !_mainForm.btnHideDownlRequest.Checked;

                            break;
                        case eAcceso.Permitido:
                            // The preferred-date-format button picks the argument passed to the
                            // table reload: "Dates" when checked, "Formated" otherwise.
                            if (_mainForm.btnPreferredDateFormat.Checked)
                            {
                                loadTableTask = _mainForm.CreateBackgroundMethodAsync<string>(_webView, requestTableManager.ReloadDownloadRequestTable, "Dates");
                            }
                            else
                            {
                                loadTableTask = _mainForm.CreateBackgroundMethodAsync<string>(_webView, requestTableManager.ReloadDownloadRequestTable, "Formated");
                            }

                            // Both table loads are started before the ADD validation is awaited,
                            // so the three run at the same time; the two loads are awaited only
                            // after the validation finishes.
                            LoadDowloadRequestTablesTask = _mainForm.LoadDowloadRequestTablesAsync(_mainForm._clientDownloadProxyRequest);
                            await _mainForm.FielVaidatorADDBackground();

                            if (loadTableTask != null)
                            {
                                await loadTableTask;
                            }

                            if (LoadDowloadRequestTablesTask != null)
                            {
                                await LoadDowloadRequestTablesTask;
                            }

                            if (!procesoRealizado)
                            {
                                await _mainForm.verificarEstadoProcesoAutomaticoAsync();
                                procesoRealizado = true;
                            }

                            //Obtener la siguiente tarea (asociado a proceso automático)
                            if (!procesoRealizado)
                            {
                                await _mainForm.obtenerSiguienteTareaAsync();
                                procesoRealizado = true;
                            }

                            _mainForm.btnHideDownlRequest.Checked = !_mainForm.btnHideDownlRequest.Checked;

                            break;
                    }
                    // Content loads only when a company with an RFC is still current and access is
                    // allowed; the Denegado path has cleared it by now.
                    if (this._mainForm.CurrentCompany != null && !string.IsNullOrEmpty(this._mainForm.CurrentCompany.CompanyData?.RFC) && eAccesoCurrent == eAcceso.Permitido)
                    {
                        await _mainForm.LoadContentAsync(_mainForm.CreateBackgroundMethodAsync);
                    }

                }
                catch (Exception ex)
                {
                    // Logs and reports any failure of the selection steps, then rethrows; the
                    // finally still hides the panel afterwards.
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al Seleccionar la Empresa: {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                    await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede cargar el Gestor de Empresas.')");
                    throw;
                }
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }
        /// <summary>
        /// The service reply is the updated table JSON and is drawn directly with addRowToTable.
        /// </summary>
        public async Task ToggleCompanyEnable(Guid guidCompany)
        {
            string respuesta = string.Empty;

            try
            {
                try
                {
                    await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Habilitando Empresa')");

                    respuesta = await _clientCompanyProxyRequest.ToggleCompanyEnable(guidCompany);
                    if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.ToggleCompanyEnable)))
                    {
                        throw new Exception(respuesta);
                    }

                    await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({respuesta})");
                }
                catch (Exception ex)
                {
                    // On failure the grid is redrawn from a fresh company list, so the page shows
                    // the service's current state rather than an unconfirmed toggle; if that
                    // redraw fails it is only logged, and the original exception is still reported
                    // and rethrown.
                    try
                    {
                        respuesta = await _clientCompanyProxyRequest.GetAllCompaniesWithStatus();

                        if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.GetAllCompaniesWithStatus)))
                        {
                            throw new Exception(respuesta);
                        }

                        await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({respuesta})");
                    }
                    catch (Exception exc)
                    {
                        IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al actualizar el Gestor de Empresas: {exc.Message}", MethodBase.GetCurrentMethod(), ex);
                    }

                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al habilitar la Empresas: {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                    await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede habilitar la Empresa. Intente nuevamente.')");
                    throw;
                }
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }
        /// <summary>
        /// companyActionData must not be null: its currentCompany is overwritten with the form's
        /// current company before the object is sent, and the caller's object keeps that change.
        /// </summary>
        public async Task ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            string rfcCurrentCompany = default;

            try
            {
                try
                {
                    await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Desactivando Empresa')");
                    rfcCurrentCompany = _mainForm.CurrentCompany?.CompanyData?.RFC;

                    companyActionData.currentCompany = _mainForm.CurrentCompany;

                    ToggleCompanyDelete companyResult = await _clientCompanyProxyRequest.ToggleCompanyDelete(guidCompany, companyActionData);

                    // A null result shows nothing; the finally block just hides the panel.
                    if (companyResult != null)
                    {
                        // A failed result with an error text stops here: the panel is hidden, the
                        // error is escaped into the snackbar string, and the method returns
                        // without touching the table. The finally block still runs and hides the
                        // panel again.
                        if (!companyResult.isOK && !string.IsNullOrEmpty(companyResult.error))
                        {
                            await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");

                            string script = "showsnackbar(\"" + HttpUtility.JavaScriptStringEncode(companyResult.error) + "\", \"error\", 6000);";
                            await _webView.CoreWebView2.ExecuteScriptAsync(script);
                            return;
                        }

                        // Reached on success, and also on failure when no error text was given;
                        // the flags below are then applied independently of each other.
                        if (companyResult.disableControl)
                        {
                            await _webView.CoreWebView2.ExecuteScriptAsync("disableControls()");
                        }

                        if (!string.IsNullOrEmpty(companyResult.data))
                        {
                            // The panel is hidden before the table is redrawn from the returned
                            // data.
                            await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");

                            await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({companyResult.data})");
                        }

                        // The success message appears only when isOK is true, after any redraw.
                        if (companyResult.isOK)
                        {
                            string scriptSuccess = "showsnackbar(\"" + "Empresa desactivada" + "\", \"success\", 6000);";
                            await _webView.CoreWebView2.ExecuteScriptAsync(scriptSuccess);
                        }
                    }
                }
                catch (Exception ex)
                {
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al desactivar la Empresa: {ex.Message}", MethodBase.GetCurrentMethod(), ex);

                    await _webView.CoreWebView2.ExecuteScriptAsync(
                        "showsnackbar(\"No se puede desactivar la Empresa. Intente nuevamente.\", \"error\", 5000);"
                    );

                    throw;
                }
            }
            finally
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
            }
        }
        /// <summary>
        /// No loading panel is shown here. The page toggles the row's class as soon as the service
        /// call returns, and the whole table is then redrawn from a fresh list.
        /// </summary>
        public async Task ToggleCompanyFavoriteStatus(Guid CompanyGuid)
        {
            string respuesta = string.Empty;

            try
            {
                await _clientCompanyProxyRequest.ToggleCompanyFavoriteStatus(CompanyGuid);
                await _webView.CoreWebView2.ExecuteScriptAsync($"toggleClass('{CompanyGuid}')");

                respuesta = await _clientCompanyProxyRequest.GetAllCompaniesWithStatus();
                if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.GetAllCompaniesWithStatus)))
                {
                    throw new Exception(respuesta);
                }

                await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({respuesta})");
            }
            catch (Exception ex)
            {
                // The row's class may already have been toggled in the page, so the table is
                // redrawn from the service's list to bring the page back in line; a failed redraw
                // is only logged.
                try
                {
                    respuesta = await _clientCompanyProxyRequest.GetAllCompaniesWithStatus();
                    if (IsServiceErrorResponse(respuesta, nameof(IxreNex.Abstractions.Company.ICompany.GetAllCompaniesWithStatus)))
                    {
                        throw new Exception(respuesta);
                    }

                    await _webView.CoreWebView2.ExecuteScriptAsync($"addRowToTable({respuesta})");
                }
                catch (Exception exc)
                {
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al actualizar el Gestor de Empresas: {exc.Message}", MethodBase.GetCurrentMethod(), ex);
                }

                IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error al marcar o desmarcar como favorita la empresa: {ex.Message}", MethodBase.GetCurrentMethod(), ex);

                // A snackbar is used here instead of showError, and the exception is rethrown
                // after it is shown.
                string response = "showsnackbar(\"" + "No se puede completar la acción de marcar o desmarcar como favorito la empresa. Intente nuevamente." + "\", \"error\", 5000);";
                await _webView.CoreWebView2.ExecuteScriptAsync(response);

                throw;
            }
        }
    }
}
