/*
 * Hosts a WebBrowser page that is served by a local CassiniDev server and updated through SignalR,
 * and keeps that page in step with the download Orchestrator. The constructor starts both servers
 * and a background migration, and Form1_Load waits for the servers before the first navigation.
 * Each DocumentCompleted event runs InitializeCoreServices in a fixed order: mouse wiring, refresh
 * service, company observers, Orchestrator thread and SACI check, then the final message. Observer
 * callbacks, often raised off the UI thread, turn download progress into JSON rows and send them
 * to page scripts through InvokeScript or SignalRService. The static observers, filter strings and
 * the navigation semaphore are shared by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using FluentSharp.CoreLib;
using Newtonsoft.Json;
using SyvaTec.Add.Client.storageRestServices;
using SyvaTec.Storage;
using SyvaTec.Utils;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.Schemas;
using IxreNex.Schemas.Storage;
using IxreNex.WF;
using IxreNex.WF.ExecuteProcess;
using IxreNex.WF.ExecuteProcess.CompaniesServices;
using IxreNex.WF.ExecuteProcess.Operations;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Restoration;
using IxreNex.WF.SignalR;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Observers;

namespace IxreNex.WF
    {
        public partial class frmMain : Form
        {
            /// <summary>
            /// Owns the startup tasks for both local servers and exposes their ports and the
            /// Cassini server once those tasks finish.
            /// </summary>
            private readonly ServiceInitializer _serviceInitializer;
            /// <summary>
            /// Copied from _serviceInitializer in Form1_Load and sent to the page as the
            /// cassiniPort query value.
            /// </summary>
            private int cassiniPort;
            /// <summary>
            /// Started in the constructor and awaited in Form1_Load, so server startup overlaps
            /// with building the form.
            /// </summary>
            private Task _cassiniTask;

            /// <summary>
            /// Copied from _serviceInitializer in Form1_Load and sent to the page as the
            /// signalRPort query value.
            /// </summary>
            private int signalRPort;
            private Task _signalRTask;

            /// <summary>
            /// Replaced with an empty Filtros on every DocumentCompleted; updateRequestTable reads
            /// its select-all flag and UUID exceptions.
            /// </summary>
            private Filtros filtros;

            /// <summary>
            /// Public and static, and replaced by SubscribeCompanyObserver, so any reference held
            /// elsewhere can go stale after the company changes.
            /// </summary>
            public static DownloadCompanyObserver _companyObserver = new DownloadCompanyObserver();
            public static DownloadRequestObserver _requestObserver = new DownloadRequestObserver();
            /// <summary>
            /// Holds at most one live status subscription; SubscribeCompaniesStatusObserver
            /// unsubscribes the old instance before replacing it.
            /// </summary>
            private static CompaniesStatusObserver _companiesStatusObserver = null;
            /// <summary>
            /// Shared by every instance of the form; DeleteRecord removes entries from it by their
            /// string form.
            /// </summary>
            private static List<string> ActionGuid = new List<string>();
            /// <summary>
            /// GUID of the last download seen by Orchestrator_ProcessStarted, used to add a table
            /// row only once per download.
            /// </summary>
            private string LastRequest = null;
            private static string globalFilter = "";
            private static string dateRange = "";
            private static string dropdownFilter = "";
            /// <summary>
            /// An empty string means no override; any other value replaces the Id of incoming
            /// filters in Exportar and ActualizarFiltros.
            /// </summary>
            private static string IdTableTop = "";

            /// <summary>
            /// Used by InitializeComponent, which writes it into lblLoading once layout is
            /// complete.
            /// </summary>
            private const string INITIALIZE_MESSAGE = "Inicializando";
            private const string LOADING_SERVER_MESSAGE = "Cargando el Servidor Web";

            private CassiniDev.CassiniDevServer _cassiniServer;
            private System.Threading.Timer _timer;

            /// <summary>
            /// HTML-decoded and URL-encoded by BuildBrowserUrlAsync for the CompanyRfc query value.
            /// </summary>
            private string rfc = "";
            private string name = "";

            /// <summary>
            /// Sent to the page as the HasAdd query value, in lowercase.
            /// </summary>
            private bool visor = false; // false para primera fase SyvaTec, true para venta
            /// <summary>
            /// Must be set before InitializeComponent runs, since the designer code moves
            /// pictureBox2 and shrinks the window when it equals Visor.
            /// </summary>
            private eAcceso acceso = eAcceso.SyvaTec;
            /// <summary>
            /// Guid.Empty until set; its string form keys every Orchestrator lookup and
            /// ExecuteAction call.
            /// </summary>
            private Guid guidCompany = Guid.Empty;
            private Guid DSLID = Guid.Empty;

            private bool firstVisible = false;
            private bool firstMetadata = false;
            /// <summary>
            /// Set once on the UI thread by HandleCompaniesListProcess, so the companies list
            /// process runs only on the first call.
            /// </summary>
            private bool firstFromCTi = false;

            /// <summary>
            /// State for SACI(): starts at Inactivo and moves to Avisado after the user is warned,
            /// or to NoInstalado.
            /// </summary>
            private eSACI SACIRun = (eSACI)eSACI.Inactivo;

            /// <summary>
            /// Set by ReloadWebBrowser from its forceRefresh argument and set to true again after
            /// company data has been processed.
            /// </summary>
            private bool _forceRefreshAndDisplay = false;
            private bool _refreshRequestForm = false;

            /// <summary>
            /// Null until InitializeDownloadService runs; ProcessCompanyData dereferences it, so
            /// that order must hold.
            /// </summary>
            private BaseRefreshListService downloadRefreshService = null;

            /// <summary>
            /// Starts as a completed task so it is never null, even before the constructor replaces
            /// it.
            /// </summary>
            private Task migrationTask = Task.CompletedTask;
            /// <summary>
            /// Initial count and maximum of 1, so only one navigate-and-wait sequence in
            /// NavigateBrowserAsync runs at a time.
            /// </summary>
            private readonly SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1, 1);

            /// <summary>
            /// Server startup and migration are started here but not awaited, so the constructor
            /// returns quickly and the form can show its loading panel.
            /// </summary>
            public frmMain(string[] args)
            {
                AppKeyGenerator.UpdateToken();

                _serviceInitializer = new ServiceInitializer();
    
                // Obtener referencias a tasks en lugar de usar .Wait()
                _cassiniTask = _serviceInitializer.StartCassiniServerAsync();
                // Both tasks run at the same time; Form1_Load awaits them together with
                // Task.WhenAll.
                _signalRTask = _serviceInitializer.StartSignalRServerAsync();
                
                // This assignment must come before InitializeComponent, whose layout branches on
                // acceso.
                acceso = ValidateInitConfiguration(args);

                // Creates lblLoading, which the progress handlers and UpdateLoadingMessage below
                // write to, so it must run before they are attached.
                InitializeComponent();

                // These static events can fire on the migration thread; UpdateLoadingMessage
                // marshals to the UI thread when needed.
                MigrationService.OnMigrationProgress += message => UpdateLoadingMessage(message);
                CompanyValidationSchema.OnValidationProgress += message => UpdateLoadingMessage(message);

                 // Iniciar el mensaje de "Iniciando" antes de que el navegador se cargue
                UpdateLoadingMessage("Iniciando ");

                // Ejecutar migración en background sin bloquear
                migrationTask = Task.Run(() =>
                {
                    // Validaciones iniciales
                    ExecutionTimer.MeasureExecutionTime(() =>
                    {
                        // Runs on a thread-pool thread with the DSLID value as it stands at that
                        // moment.
                        MigrationService.StartMigrationToCompanies(DSLID);
                    }, "StartMigrationToCompanies XML en línea");
                });
                
                // Manejar continuación de migración (fire-and-forget controlado)
                migrationTask.ContinueWith(t => 
                {
                    // TaskScheduler.Default runs this continuation on the pool, so neither the
                    // error log nor the schema validation touches the UI thread.
                    if (t.IsFaulted)
                    {
                        // A failed migration is only logged, and schema validation is skipped in
                        // that case.
                        Logger.Logger.WriteLog(LoggerType.Error, t.Exception?.Message, 
                            MethodBase.GetCurrentMethod(), t.Exception);
                    }
                    else
                    {
                        // Validar e inicializar esquemas XML de forma asíncrona
                        _ = Task.Run(async () => 
                        {
                            // Started only after a migration that did not fault, and not awaited,
                            // so its result and any failure stay inside this task.
                            await ExecutionTimer.MeasureExecutionTimeAsync(async () => 
                            {
                                // Progress text from this call arrives through
                                // OnValidationProgress, which was wired in the constructor.
                                return await CompanyValidationSchema.ValidaActualizacionEsquemas(DSLID);
                            }, "ValidaActualizacionEsquemas XML en línea");
                        });
                    }
                }, TaskScheduler.Default);
            }

            /// <summary>
            /// Builds the Excel export on a pool thread and sends the result to the page's
            /// exportSelected script function.
            /// </summary>
            public void Exportar(Filtros pFiltro)
            {
                // A non-empty IdTableTop replaces the request Id chosen on the page.
                if (IdTableTop != "") pFiltro.Id = IdTableTop;
                // The export runs off the UI thread; each result goes back through
                // webBrowser1.Invoke because InvokeScript must run on the UI thread.
                Task.Run(() =>
                {
                    // Any failure, including an Id that is not numeric in Int32.Parse, is sent to
                    // exportSelected as (false, message).
                    try
                    {
                        IxreNex.Schemas.DownloadOrchestrator.DownloadRequest downloadRequest = IxreNex.XmlDownload.Orchestrator.Instance.GetRequestById(guidCompany.ToString(), Int32.Parse(pFiltro.Id));

                        var fileDetails = new ToExcel().ExportToExcel(guidCompany, downloadRequest.DownloadGUID, pFiltro);

                        // Passes the two parts of the ToExcel result to the script in tuple order.
                        object[] parms = { fileDetails.Item1, fileDetails.Item2 };
                        webBrowser1.Invoke(new Action(() =>
                        {
                            webBrowser1.Document.InvokeScript("exportSelected", parms);
                        }));
                    }
                    catch (Exception ex)
                    {
                        // False in the first slot lets the page tell an error from a file result.
                        object[] parms = { false, ex.Message };
                        webBrowser1.Invoke(new Action(() =>
                        {
                            webBrowser1.Document.InvokeScript("exportSelected", parms);
                        }));
                    }
                });
            }

            /// <summary>
            /// Stores the page's filters and redraws the list for the current company through the
            /// BaseLoadListService process.
            /// </summary>
            public void ActualizarFiltros(Filtros nuevosFiltros)
            {
                filtros = nuevosFiltros;
                // Changes the stored filters object itself, so the same override is seen later by
                // updateRequestTable.
                if (IdTableTop != "") filtros.Id = IdTableTop;
                var loadListProcess = ProcessFactory.CreateInstance("BaseLoadListService", filtros);
                loadListProcess.WBrowser = webBrowser1;
                loadListProcess.ExecuteAction(guidCompany.ToString());
            }

            /// <summary>
            /// Async void event handler: the await below lets the loading screen keep painting
            /// while the servers start.
            /// </summary>
            private async void Form1_Load(object sender, EventArgs e)
            {
                UpdateLoadingMessage("Inicializando servicios, un momento.");
                
                // Esperar a que ambos servidores estén listos
                await Task.WhenAll(_cassiniTask, _signalRTask).ConfigureAwait(true);
                
                // These values are read only after both start tasks have finished, so they are set
                // before StartWebPage builds the URL.
                cassiniPort = _serviceInitializer.CassiniPort;
                signalRPort = _serviceInitializer.SignalRPort;
                _cassiniServer = _serviceInitializer.CassiniServer;
                
                // Iniciar navegador en cualquier caso
                StartWebPage();
            }
            /// <summary>
            /// Asks for confirmation first; only a Yes answer goes on to hide the form and stop the
            /// local server and the Orchestrator.
            /// </summary>
            private async void Form1_FormClosing(object sender, FormClosingEventArgs e)
            {
                try
                {
                    string mensaje = "¿Está seguro que desea salir de la aplicación?";
                    // Button2 (No) is the default, so pressing Enter keeps the application open.
                    DialogResult result = MessageBox.Show(mensaje, "Confirmación", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                    {
                        // Cancelling the FormClosing event keeps the form open; result is always
                        // No at this point.
                        e.Cancel = (result == DialogResult.No);
                        return;
                    }


                    // The form is hidden first so the user is not left with a visible window while
                    // the server and Orchestrator shut down.
                    this.Hide();
                    _cassiniServer.StopServer();
                    _cassiniServer.Dispose();
                    // Errors from any shutdown step are logged by the catch below and do not reach
                    // the user.
                    await Orchestrator.Instance.StopProcess();
                    MessageBoxManager.Unregister();
                }
                catch (Exception ex)
                {
                    Logger.Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex);
                }
            }
            /// <summary>
            /// Safe to call from any thread: off the UI thread it marshals through Invoke, and
            /// either way it pumps messages so the label repaints during long work.
            /// </summary>
            private void UpdateLoadingMessage(string message)
            {
                if (lblLoading.InvokeRequired)
                {
                    lblLoading.Invoke(new MethodInvoker(() => 
                    {
                        lblLoading.Text = message;
                        // DoEvents lets the new text paint even while the UI thread is busy with
                        // startup work.
                        Application.DoEvents();
                    }));
                }
                else
                {
                    lblLoading.Text = message;
                    Application.DoEvents();
                }
            }
            /// <summary>
            /// Returns a nullable result: SACI() reads false as not running and null as not
            /// installed.
            /// </summary>
            private bool? SACIisRuning(Guid? pGuid = null)
            {
                return new SATScrapper.Common.ConfigSACI.ConfigurationManagementLocal().SACIisrunning(pGuid);
            }
            /// <summary>
            /// Small state machine that warns the user once when the SACI server is not running and
            /// rechecks after that warning.
            /// </summary>
            private async void SACI()
            {
                try
                {
                    // After a warning, a later successful check moves the state back to Inactivo.
                    if (SACIRun == eSACI.Avisado)
                    {
                        bool? SACIisRuning = this.SACIisRuning();
                        if (SACIisRuning == true)
                            SACIRun = (eSACI)eSACI.Inactivo; //ok ya lo inicié
                    }

                    // Example: check returns false → state becomes Avisado, waits 15 s, shows the
                    // notice; check returns null → NoInstalado; true → stays Inactivo.
                    if (SACIRun == eSACI.Inactivo)
                    {
                        bool? SACIRunning = this.SACIisRuning(Guid.Empty); //Ya revisé si ya está ejecutandose

                        // State is set to Avisado before the delay, so a second call during those
                        // 15 seconds does not warn again.
                        if (SACIRunning == false)
                        {
                            //aviso a los contables
                            SACIRun = (eSACI)eSACI.Avisado; // ok ya los avisé
                            await Task.Delay(15000);
                            // The OK label is changed only for this dialog and set back
                            // afterwards, since MessageBoxManager labels apply to every message
                            // box.
                            MessageBoxManager.OK = "Aceptar"; //Cambiar el botón SI a ACEPTAR
                            string message = "El Servidor de Aplicaciones (SACI) no se está ejecutando. Los documentos que sean descargados del SAT no se cargarán automáticamente en el Administrador de Documentos Digitales (ADD).";
                            DialogResult result = MessageBox.Show(message, "XML En Línea", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                            MessageBoxManager.OK = "Sí"; //regreso el botón SI
                        }
                        else if (SACIRunning == null)
                            SACIRun = (eSACI)eSACI.NoInstalado; // ok ya revisé y no existe
                    }
                }
                catch (Exception ex)
                {
                    // Errors here are written to the console only, so a failed check never stops
                    // startup.
                    Console.WriteLine(ex.Message);
                }
            }
            /// <summary>
            /// Updates one download row through SignalR with the total of completed documents
            /// across all of that download's packages.
            /// </summary>
            private void Orchestrator_OnScrappProgress(object sender, Orchestrator.ScrappProgressEventArgs2 e)
            {
                // Packages come from the company observer's cache; for example, packages with 10
                // and 5 completed documents give a row showing 15.
                var items = _companyObserver.DownloadReqPackages.Values.Where(p => p.DownloadGuid == e.Request.DownloadGUID).ToList();
                var completed = items.Sum(p => p.DocumentosCompletados);

                var documents = new BaseRefreshListService().CreateTableRowData(e.Request, completed, null);
                SignalRService.Instance.updateRowInTabletop(documents);
            }
            /// <summary>
            /// Runs on every page load, including each navigation from ReloadWebBrowser, and then
            /// reruns the whole core service setup.
            /// </summary>
            private async void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
            {
                    try
                    {
                        // Filters are reset for each loaded page so a new page starts with no
                        // selection.
                        filtros = new Filtros();

                        // IMPORTANTE: Toda la manipulación de UI debe hacerse en el hilo principal
                        await this.InvokeAsync(() =>
                        {
                            // Each removal drops one earlier attachment, so after the add there is
                            // a single handler however many times the page has loaded.
                            webBrowser1.Document.Body.MouseDown -= Body_MouseDown;
                            try
                            {
                                webBrowser1.Document.Body.MouseDown -= Body_MouseDown;
                            }
                            catch { }

                            webBrowser1.Document.Body.MouseDown += Body_MouseDown;
                        });

                        // Failures inside InitializeCoreServices are logged there; this catch
                        // handles errors from the mouse wiring above.
                        await InitializeCoreServices();
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex);
                    }
                   
            }
            /// <summary>
            /// Async void so the short await lets the page finish its own mouse handling before
            /// focus moves.
            /// </summary>
            private async void Body_MouseDown(object sender, HtmlElementEventArgs e)
            {
                await Task.Delay(1); // Fuerza el cierre del ComboBox

                // Aquí ya estás en el hilo de UI gracias al 'await'
                webBrowser1.Document.Focus();
                // Focus goes to the document, then the parent, then the browser, moving focus away
                // from and back to the page.
                webBrowser1.Parent.Focus();
                webBrowser1.Focus();
            }
            /// <summary>
            /// Order matters: the refresh service must exist before ProcessCompanyData uses it, and
            /// the Orchestrator thread starts only after the observers are subscribed.
            /// </summary>
            private async Task InitializeCoreServices()
            {
                try
                {
                    // ✅ Manejo de mensaje de mouse
                    await ManageMouseEvents();

                    // Creates downloadRefreshService, which ProcessCompanyData dereferences in the
                    // next step.
                    await InitializeDownloadService(); // Inicializar servicio de descarga

                    // ✅ Inicializar base de datos y configuración
                    await ProcessCompanyData(); // Procesar datos de compañía

                    // ✅ Ejecutar operaciones paralelas que no dependen del servidor
                    await ExecuteParallelOperations();

                    // ✅ Finalizar inicialización
                    await FinalizeLoading();
                }
                catch (Exception ex)
                {
                    // Any step's exception stops the steps after it, and is only logged, so the
                    // loading message may not reach its final text.
                    Logger.Logger.WriteLog(LoggerType.Error, $"Error en Initialize Core Services: {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                }
            }

            /// <summary>
            /// Swaps the loading panel for the browser, makes the window sizable and maximized, and
            /// exposes this form to page script through ScriptManager.
            /// </summary>
            private async Task InitializeUIComponents()
            {
                await this.InvokeAsync(() =>
                {
                    MaximizeBox = true;
                    // Replaces the designer minimum of 1280 (or 1024 in the Visor layout) with
                    // 1024 by 768.
                    this.MinimumSize = new Size(1024, 768);
                    CenterToScreen();
                    WindowState = FormWindowState.Maximized;
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                    pnlLoading.Visible = false;
                    webBrowser1.Visible = true;
                    // ObjectForScripting lets page JavaScript call into the form through
                    // window.external.
                    webBrowser1.ObjectForScripting = new ScriptManager(this);
                });
            }

            private async Task ProcessPostLoadingOperations()
            {
                // The status observer is attached before the FIEL check so status updates are not
                // missed while it runs.
                SubscribeCompaniesStatusObserver();
                await CheckFIELProcess();
            }

            /// <summary>
            /// Either asks the page to offer FIEL companies that still need ADD, or loads the
            /// companies list; never both in one call.
            /// </summary>
            private async Task CheckFIELProcess()
            {
                // Comprobar si existen compañías con FIEL sin ADD
                var fielCompanies = await Task.Run(() => MigrationService.CheckFIELWithoutADD());
                // Null and empty results both lead to the companies list.
                if (fielCompanies != null && fielCompanies.Count > 0)
                {
                    string fielJson = JsonConvert.SerializeObject(fielCompanies);
                    // The list goes to the page as one JSON string argument to companiesToAdd.
                    await this.InvokeAsync(() => webBrowser1.Document.InvokeScript("companiesToAdd", new object[] { fielJson }));
                }
                else
                {
                    await HandleCompaniesListProcess();
                }
            }

            /// <summary>
            /// Returns the element's inner text, or an empty string when there is no document or no
            /// element with that id.
            /// </summary>
            private string ObtenerValorSpan(WebBrowser webBrowser, string spanId)
            {
                if (webBrowser.Document != null)
                {
                    HtmlElement spanElement = webBrowser.Document.GetElementById(spanId);
                    return spanElement != null ? spanElement.InnerText : string.Empty;
                }
                return string.Empty;
            }

            /// <summary>
            /// Removes the first entry equal to the argument's string form; nothing changes if no
            /// entry matches.
            /// </summary>
            private static void DeleteRecord(object _GUID)
            {
                ActionGuid.Remove(_GUID.ToString());
            }

            /// <summary>
            /// Reloads the page for the current company: snapshot, UI refresh, URL build, then
            /// navigation, with all failures only logged.
            /// </summary>
            private async Task ReloadWebBrowser(bool canLoadDocuments, int typeDocument, bool forceRefresh = true)
            {
                // Set before the try, so the flag keeps its new value even when the reload fails.
                _forceRefreshAndDisplay = forceRefresh;
                try
                {
                    // Obtener información de la compañía
                    var (sessionAcceso, companyData) = await GetCompanyDataSnapshotAsync();

                    // Actualizar UI con los campos
                    await UpdateUiFieldsAsync(companyData);

                    // Construir URI
                    string url = await BuildBrowserUrlAsync(sessionAcceso);

                    // Navegar
                    await NavigateBrowserAsync(new Uri(url));
                }
                catch (Exception ex)
                {
                    // A navigation timeout from WaitForBrowserReady ends here as a logged error.
                    Logger.Logger.WriteLog(LoggerType.Error, $"Error reloading browser: {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                }
            }

            /// <summary>
            /// Reads the access level and the current company's data on a pool thread and returns
            /// them as a pair.
            /// </summary>
            private async Task<(eAcceso AccesoSnapshot, CompaniesData CompanySnapshot)> GetCompanyDataSnapshotAsync()
            {
                var (acceso, nComp) = await Task.Run(() =>
                (acceso: this.acceso, name: DataRepoManager.Instance.CurrentCompany.CompanyData)
                );

                return (acceso, nComp);
            }

            private async Task UpdateUiFieldsAsync(CompaniesData companyData)
            {
                await this.InvokeAsync(() =>
                {
                });
            }

            /// <summary>
            /// Builds the page URL on a pool thread using the current field values and the access
            /// level passed in.
            /// </summary>
            private async Task<string> BuildBrowserUrlAsync(eAcceso accesoParam)
            {
                string url = await Task.Run(() =>
                {
                    string nameDecoded = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(name));
                    string nameEncoded = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(rfc));

                    // Names are HtmlDecoded and then UrlEncoded so that an entity-encoded
                    // character cannot split the query string. For example "A&amp;B" becomes "A&B"
                    // and then "A%26B". HasAdd is sent as lowercase "true"/"false", and Acceso as
                    // its integer value (0, 1 or 2).
                    return string.Format(_cassiniServer.NormalizeUrl("{0}?GuidCompany={1}&CompanyRfc={2}&CompanyName={3}&HasAdd={4}&Acceso={5}&cassiniPort={6}&signalRPort={7}"),
                        ConfigurationManager.AppSettings["DefaultPage"],
                        guidCompany,
                        nameEncoded,
                        nameDecoded,
                        visor.ToString().ToLowerInvariant(),
                        (int)accesoParam,
                        cassiniPort,
                        signalRPort);
                });

                return url;
            }

            /// <summary>
            /// Navigates on the UI thread and then waits for the page to finish, holding the
            /// semaphore so overlapping reloads run one after another.
            /// </summary>
            private async Task NavigateBrowserAsync(Uri uri)
            {
                await _navigationSemaphore.WaitAsync();
                try
                {
                    await this.InvokeAsync(() =>
                    {
                        // Script errors from the page are suppressed, so the user sees no script
                        // error dialogs during navigation.
                        webBrowser1.IsAccessible = false;
                        webBrowser1.ScriptErrorsSuppressed = true;
                        webBrowser1.Navigate(uri);
                    });
                    // If this wait times out, the finally block still releases the semaphore
                    // before the exception reaches ReloadWebBrowser.
                    await WaitForBrowserReady();
                }
                finally
                {
                    // Release is in finally so a timeout or navigation error cannot leave later
                    // navigations blocked.
                    _navigationSemaphore.Release();
                }
            }

            /// <summary>
            /// Waits up to 3 s for DocumentCompleted on the current URL with ReadyState Complete,
            /// and throws TimeoutException if it does not arrive.
            /// </summary>
            private async Task WaitForBrowserReady()
            {
                var tcs = new TaskCompletionSource<bool>();
                WebBrowserDocumentCompletedEventHandler handler = null;
                handler = (sender, e) =>
                {
                    // Completed events for other URLs, such as frames, are ignored; only the main
                    // document ends the wait.
                    if (e.Url == webBrowser1.Url && webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                    {
                        // TrySetResult lets repeated completed events for the same URL arrive
                        // without throwing.
                        tcs.TrySetResult(true);
                    }
                };
                webBrowser1.DocumentCompleted += handler;

                try
                {
                    // Example: the page completes at 1.2 s, so WhenAny returns the TCS task; with
                    // no event by 3 s the delay task wins and the method throws.
                    var timeoutTask = Task.Delay(3000);
                    var completedTask = await Task.WhenAny(tcs.Task, timeoutTask);

                    if (completedTask == timeoutTask)
                    {
                        throw new TimeoutException("Tiempo de espera excedido para carga del navegador");
                    }
                }
                finally
                {
                    // The handler is removed on both success and timeout so it does not build up
                    // over repeated navigations.
                    webBrowser1.DocumentCompleted -= handler;
                }

                // A further 500 ms pause after success gives page scripts time to run before the
                // caller invokes them.
                await Task.Delay(500);
            }

            /// <summary>
            /// Runs the companies list process on the UI thread, once only, after making sure the
            /// page has finished loading.
            /// </summary>
            private async Task HandleCompaniesListProcess()
            {
                // The factory runs on the UI thread; the as cast gives null when it returns a
                // different process type, and then nothing happens.
                var companyListProcess = (await this.InvokeAsync(() => ProcessFactory.CreateInstance("CompaniesListLoad", Utilities.HtmlElementUtility.GeneralParameters))) as CompaniesListLoad;
                if (companyListProcess != null && firstFromCTi == false)
                {
                    await this.InvokeAsync(() =>
                    {
                        companyListProcess.WBrowser = webBrowser1;
                        firstFromCTi = true;
                    });
                    // If the page has already finished loading, no further DocumentCompleted is
                    // awaited. Otherwise this waits up to 3 s for one for the current URL.
                    bool documentReady = false;
                    await this.InvokeAsync(() =>
                    {
                        documentReady = webBrowser1.ReadyState == WebBrowserReadyState.Complete;
                    });
                    if (!documentReady)
                    {
                        // Throws TimeoutException after 3 s, which InitializeCoreServices catches
                        // and logs.
                        await WaitForDocumentReady();
                    }
                    await this.InvokeAsync(() =>
                    {
                        // The process runs only if the page has a document; otherwise the missing
                        // document is logged.
                        if (companyListProcess.WBrowser.Document != null)
                        {
                            ExecutionTimer.MeasureExecutionTime(() =>
                                companyListProcess.ExecuteAction(guidCompany.ToString()), "ExecuteAction");
                        }
                        else
                        {
                            Logger.Logger.WriteLog(LoggerType.Error, "WebBrowser Document no está disponible", MethodBase.GetCurrentMethod(), null);
                        }
                    });
                }
            }

            /// <summary>
            /// Same wait as WaitForBrowserReady, but the handler is attached inside the try and
            /// detached only if it was created.
            /// </summary>
            private async Task WaitForDocumentReady()
            {
                var tcs = new TaskCompletionSource<bool>();
                WebBrowserDocumentCompletedEventHandler handler = null;

                try
                {
                    handler = (sender, e) =>
                    {
                        if (e.Url == webBrowser1.Url && webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                        {
                            tcs.TrySetResult(true);
                        }
                    };

                    webBrowser1.DocumentCompleted += handler;
                    var timeoutTask = Task.Delay(3000);
                    var completedTask = await Task.WhenAny(tcs.Task, timeoutTask);
                    
                    if (completedTask == timeoutTask)
                    {
                        throw new TimeoutException("Tiempo de espera excedido para carga del navegador");
                    }
                }
                finally
                {
                    if (handler != null)
                    {
                        webBrowser1.DocumentCompleted -= handler;
                    }
                }

                // Same 500 ms pause after completion as WaitForBrowserReady.
                await Task.Delay(500);
            }

            /// <summary>
            /// Makes sure exactly one Body_MouseDown handler is attached to the current document
            /// body.
            /// </summary>
            private async Task ManageMouseEvents()
            {
                // Esperar a que el manejador de eventos se establezca
                await this.InvokeAsync(() =>
                {
                    try
                    {
                        // The removal is wrapped in try because Document or Body can be null, so a
                        // failure there is ignored.
                        webBrowser1.Document.Body.MouseDown -= Body_MouseDown;
                    }
                    catch { }
                    webBrowser1.Document.Body.MouseDown += Body_MouseDown;
                });
            }


            /// <summary>
            /// Creates the refresh service on the UI thread and binds it to the browser, for
            /// ProcessCompanyData to use.
            /// </summary>
            private async Task InitializeDownloadService()
            {
                await this.InvokeAsync(() =>
                 {
                     downloadRefreshService = new BaseRefreshListService()
                     {
                         WBrowser = webBrowser1
                     };
                });
            }

            /// <summary>
            /// Runs only when a company is selected and no request form refresh is pending, then
            /// subscribes observers and redraws the download table.
            /// </summary>
            private async Task ProcessCompanyData()
            {
                if (DataRepoManager.Instance.CurrentCompany.HasCompany && _refreshRequestForm == false)
                {
                    await this.InvokeAsync(() =>
                    {
                        ExecutionTimer.MeasureExecutionTime(() =>
                        {
                            // Subscribes with the RFC of the repository's current company and the
                            // guidCompany field.
                            SubscribeCompanyObserver(DataRepoManager.Instance.CurrentCompany.CompanyData.RFC, guidCompany.ToString());
                        }, "SubscribeCompanyObserver");
                    });
                    await this.InvokeAsync(() => 
                    {
                        //Obtiene la lista de descargas y los muestra
                        ExecutionTimer.MeasureExecutionTime(() =>
                        {
                          // Both true arguments are passed to the service; this call populates the
                          // page's download list.
                          downloadRefreshService.RefreshDownloadTable(true, true);
                        }, "downloadRefreshService");
                    });

                    // Clears the pending flag and turns on forced refresh after the table has been
                    // drawn.
                    _refreshRequestForm = false;
                    _forceRefreshAndDisplay = true;
                }
            }

            /// <summary>
            /// Starts the Orchestrator thread on the UI thread and the SACI check on a pool thread,
            /// then waits for both.
            /// </summary>
            private async Task ExecuteParallelOperations()
            {
                var companyCheckTask = this.InvokeAsync(() =>
                {
                    ExecutionTimer.MeasureExecutionTime(() =>
                    {
                        // Inicializar el servicio de descarga
                        IxreNex.XmlDownload.Orchestrator.Instance.StartThread(acceso.ToString(), DSLID.ToString());
                    }, "StartThread");
                });
                var fielCheckTask = Task.Run(() =>
                {
                    ExecutionTimer.MeasureExecutionTime(() =>
                    {
                        // SACI is async void, so this task ends at its first await; the 15 s delay
                        // and any dialog happen after WhenAll returns.
                        SACI();
                    }, "Ejecución de SACI");
                });

                await Task.WhenAll(companyCheckTask, fielCheckTask);
            }

            /// <summary>
            /// Shows the final message; this runs inside InvokeAsync, so UpdateLoadingMessage sets
            /// the label directly.
            /// </summary>
            private async Task FinalizeLoading()
            {
                await this.InvokeAsync(() =>
                {
                    UpdateLoadingMessage("Carga completada.");
                });
            }

            /// <summary>
            /// Keeps the company loading panel centred in the client area after every resize.
            /// </summary>
            private void frmMain_Resize(object sender, EventArgs e)
            {
                // Example: a client area of 1262×673 and a 300×70 panel give Left = (1262 − 300) /
                // 2 = 481 and Top = (673 − 70) / 2 = 301.
                pnlLoadingCompany.Left = (ClientSize.Width - pnlLoadingCompany.Width) / 2;
                pnlLoadingCompany.Top = (ClientSize.Height - pnlLoadingCompany.Height) / 2;
            }
            /// <summary>
            /// Selects the company in the repository by DSLID, passing any error to
            /// ExceptionManager.
            /// </summary>
            private void SelectCompanyByDSLID(Guid guid)
            {
                try
                {
                    SyvaTec.Storage.DataRepoManager.Instance.SelectCompanyByDSLID(guid);
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex);
                }
            }

            /// <summary>
            /// Replaces both static observers for a company and preloads the company observer with
            /// all its requests and their packages.
            /// </summary>
            private void SubscribeCompanyObserver(string rfc, string guidCompany)
            {
                try
                {
                    // An empty or null company GUID leaves the current observers as they are.
                    if (String.IsNullOrEmpty(guidCompany) == false)
                    {
                        // Both old observers are unsubscribed first so the provider does not keep
                        // sending to them after they are replaced.
                        _companyObserver.Unsubscribe();
                        _requestObserver.Unsubscribe();

                        // The request observer is reset to an empty instance until
                        // SubscribeRequestObserver is given a request.
                        _requestObserver = new DownloadRequestObserver();

                        // Obtener la lista de solicitudes
                        var requests = IxreNex.XmlDownload.Orchestrator.Instance.GetAllByCompany(guidCompany);
                        var downloadReqPackages = new List<IxreNex.Schemas.DownloadOrchestrator.DownloadReqPackage>();

                        foreach (var request in requests)
                        {
                            var _downloadReqPackages = IxreNex.XmlDownload.Orchestrator.Instance.GetDownloadPackages(guidCompany, request.DownloadGUID);
                            // Only requests that have packages add to the combined list, which the
                            // progress totals are later computed from.
                            if (_downloadReqPackages.count() > 0)
                            {
                                downloadReqPackages.addRange(_downloadReqPackages);
                            }
                        }
                        //Crear un nuevo observador
                        _companyObserver = new DownloadCompanyObserver(rfc, guidCompany, requests, downloadReqPackages);

                        // Suscribirse a los eventos del observador
                        _companyObserver.OnProcessStarted += Orchestrator_ProcessStarted;
                        _companyObserver.OnMetadataDownloaded += Orchestrator_MetadataExtracted;
                        _companyObserver.OnCFDIDownloaded += Orchestrator_CfdiExtracted;
                        // Handlers are attached before Subscribe so notifications sent during
                        // subscription are not missed.
                        _companyObserver.Subscribe(IxreNex.XmlDownload.Orchestrator.Instance.provider);
                    }
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Builds a request observer for one request id, loading that request's document
            /// details first.
            /// </summary>
            private void SubscribeRequestObserver(string guidCompany, string requestId)
            {
                try
                {
                    int _requestId;
                    // A value that does not parse leaves _requestId at 0, so it is skipped by the
                    // check below, as are negative ids.
                    int.TryParse(requestId, out _requestId);

                    if (_requestId > 0)
                    {
                        _requestObserver.Unsubscribe();

                        var request = IxreNex.XmlDownload.Orchestrator.Instance.GetRequestById(guidCompany, _requestId);

                        List<DownloadOrchestrator.DownloadReqDocument> documents = new List<DownloadOrchestrator.DownloadReqDocument>();
                        documents = IxreNex.XmlDownload.Orchestrator.Instance.GetDownloadDetails(guidCompany, request.DownloadGUID);

                        //Crear un nuevo observador
                        _requestObserver = new DownloadRequestObserver(request, documents);

                        // Suscribirse a los eventos del observador
                        _requestObserver.OnMetadataDownloaded += Orchestrator_MetadataExtracted;
                        _requestObserver.OnCFDIDownloaded += Orchestrator_CfdiExtracted;
                        _requestObserver.OnAddUploaded += Orchestrator_AddUploaded;
                        // Metadata, CFDI and ADD upload events from this observer feed the detail
                        // table and CFDI records.
                        _requestObserver.Subscribe(IxreNex.XmlDownload.Orchestrator.Instance.provider);
                    }

                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Keeps a single companies status observer subscribed to the Orchestrator provider.
            /// </summary>
            private void SubscribeCompaniesStatusObserver()
            {
                try
                {

                    if (_companiesStatusObserver != null)
                    {
                        _companiesStatusObserver.Unsubscribe();
                    }

                    _companiesStatusObserver = new CompaniesStatusObserver();
                    _companiesStatusObserver.OnStatusUpdated += UpdateCompanyStatus;
                    _companiesStatusObserver.Subscribe(IxreNex.XmlDownload.Orchestrator.Instance.provider);
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Clears the field after unsubscribing, so the next subscribe call has nothing old to
            /// remove.
            /// </summary>
            private void UnsubscribeCompaniesStatusObserver()
            {
                try
                {
                    if (_companiesStatusObserver != null)
                    {
                        _companiesStatusObserver.Unsubscribe();
                    }
                    _companiesStatusObserver = null;
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Adds a table row the first time a download GUID starts, then refreshes that row's
            /// progress through SignalR.
            /// </summary>
            private void Orchestrator_ProcessStarted(object sender, ObservableDownloadItem item)
            {
                try
                {
                    // Example: two start events for the same GUID in a row add one row; the second
                    // only updates progress.
                    if (LastRequest != item.DownloadRequest.DownloadGUID.ToString())
                    {
                        UpdateCompanyTable(item.DownloadRequest);
                    }


                    var items = _companyObserver.DownloadReqPackages.Values.Where(p => p.DownloadGuid == item.DownloadRequest.DownloadGUID).ToList();
                    var completed = items.Sum(p => p.DocumentosCompletados);

                    var documents = new BaseRefreshListService().CreateTableRowData(item.DownloadRequest, completed, null);
                    SignalRService.Instance.updateRowInTabletop(documents);
                    // Updated last, so if an earlier step throws, the next event for this GUID
                    // tries to add the row again.
                    LastRequest = item.DownloadRequest.DownloadGUID.ToString();
                }
                catch (Exception ex)
                {
                }
            }
            /// <summary>
            /// The sender type decides the update: company observer events refresh the summary row,
            /// request observer events reload documents and redraw the detail table.
            /// </summary>
            private void Orchestrator_MetadataExtracted(object sender, ObservableDownloadItem item)
            {
                try
                {
                    if (sender is DownloadCompanyObserver)
                    {
                        updateRequestRecord(item.DownloadRequest);
                    }
                    if (sender is DownloadRequestObserver)
                    {
                        //Actualizar la lista de documentos
                        List<DownloadOrchestrator.DownloadReqDocument> documents = IxreNex.XmlDownload.Orchestrator.Instance.GetDownloadDetails(item.DownloadRequest.guidCompany, item.DownloadRequest.DownloadGUID);
                        // Document details are fetched again from the Orchestrator before the
                        // table is redrawn, so the table reflects the latest metadata.
                        _requestObserver.updateDocuments(documents);
                        updateRequestTable(item);
                    }

                }
                catch (Exception ex)
                {
                }
            }
            /// <summary>
            /// Company observer events update the summary row; request observer events update the
            /// single CFDI record.
            /// </summary>
            private void Orchestrator_CfdiExtracted(object sender, ObservableDownloadItem item)
            {
                try
                {
                    if (sender is DownloadCompanyObserver)
                    {
                        updateRequestRecord(item.DownloadRequest);
                    }
                    if (sender is DownloadRequestObserver)
                    {
                        updateCFDIRecord(item);
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Only request observer events are handled; ADD uploads from other senders are
            /// ignored.
            /// </summary>
            private void Orchestrator_AddUploaded(object sender, ObservableDownloadItem item)
            {
                try
                {
                    if (sender is DownloadRequestObserver)
                    {
                        updateCFDIRecord(item);
                    }
                }
                catch (Exception ex)
                {
                }
            }
            /// <summary>
            /// Unsubscribes the current static company and request observers.
            /// </summary>
            private void UnsubscribeObservers()
            {
                _companyObserver.Unsubscribe();
                _requestObserver.Unsubscribe();
            }
            /// <summary>
            /// Sends a new request to the page as a row with zero completed documents through
            /// addRowToDataTable.
            /// </summary>
            private void UpdateCompanyTable(IxreNex.Schemas.DownloadOrchestrator.DownloadRequest newrequest)
            {
                try
                {
                    // Cracion manual del request nuevo, no esta en DownloadRequest
                    var downloadRequests = _companyObserver.DownloadRequests.Values.toList();

                    //Invoke jquery in browser
                    var requestsJson = new BaseRefreshListService().CreateTableRowData(newrequest, 0, null);
                    // The row is serialized to JSON because InvokeScript passes it as a single
                    // string argument.
                    var jsonData = JsonConvert.SerializeObject(requestsJson);

                    MethodInvoker inv = delegate
                    {
                        webBrowser1.Document.InvokeScript("addRowToDataTable", new object[] { jsonData });
                    };
                    // Observer events can come from worker threads, so the script call is
                    // marshalled to the UI thread when needed.
                    if (InvokeRequired)
                    {
                        this.Invoke(inv);
                    }
                    else
                    {
                        inv();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex);
                }
            }
            /// <summary>
            /// Redraws the document detail table only when the event is for the request the request
            /// observer is tracking.
            /// </summary>
            private void updateRequestTable(ObservableDownloadItem item)
            {
                if (_requestObserver.Request.Id == item.DownloadRequest.Id)
                {
                    var downloadReqDocuments = _requestObserver.DownloadReqDocuments.Values.toList();

                    // Uses the current page filters so the redrawn table keeps the select-all
                    // state and the per-UUID exceptions.
                    bool isSelectALL = filtros.isSelectAll;
                    List<string> selectedrows = filtros.uuidExceptions;
                    string table = downloadReqDocuments.GenerateMetadataTable(isSelectALL, selectedrows);
                    // The generated table and the request Id are passed to
                    // initializeDatatableDetails in that order.
                    object[] parmaters = { table, item.DownloadRequest.Id };
                    MethodInvoker inv = delegate
                    {
                        webBrowser1.Document.InvokeScript("initializeDatatableDetails", parmaters);
                    };
                    if (InvokeRequired)
                    {
                        this.Invoke(inv);
                    }
                    else
                    {
                        inv();
                    }
                }
            }
            /// <summary>
            /// Recomputes a request's completed total from the company observer's packages and
            /// pushes the row through SignalR.
            /// </summary>
            private void updateRequestRecord(DownloadOrchestrator.DownloadRequest request)
            {
                var items = _companyObserver.DownloadReqPackages.Values.Where(p => p.DownloadGuid == request.DownloadGUID).ToList();
                var completed = items.Sum(p => p.DocumentosCompletados);

                var documents = new BaseRefreshListService().CreateTableRowData(request, completed, null);
                SignalRService.Instance.updateRowInTabletop(documents);
            }

            /// <summary>
            /// Sends one company status to the page as JSON through evCompaniestUpdate, on the UI
            /// thread.
            /// </summary>
            private void UpdateCompanyStatus(DownloadOrchestrator.CompanyDownloadRequestStatus status)
            {
                string jsonData = JsonConvert.SerializeObject(status);

                object[] parms = { jsonData };
                MethodInvoker inv = delegate
                {
                    webBrowser1.Document.InvokeScript("evCompaniestUpdate", parms);
                };
                if (InvokeRequired)
                {
                    this.Invoke(inv);
                }
                else
                {
                    inv();
                }
            }

            /// <summary>
            /// Its integer value is sent to the page as Acceso; Visor also changes the designer
            /// layout to 1024×600.
            /// </summary>
            private enum eAcceso : int
            {
                SyvaTec = 0,
                Visor = 1,
                Contabilidad = 2,
            }

            /// <summary>
            /// Values used by SACI(); negative values record that the user was warned or that the
            /// check reported no installation.
            /// </summary>
            private enum eSACI : int
            {
                Activo = 1,
                Inactivo = 0,
                Avisado = -1,
                NoInstalado = -2,
            }

        }
    }
