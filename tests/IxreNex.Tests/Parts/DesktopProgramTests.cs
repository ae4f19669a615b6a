using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.Models;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Communication.DownloadService;
using IxreNex.WF.Forms;
using IxreNex.WF.Services;
using IxreNex.XMLService;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json;
using Owin;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The company hub's methods that the company grid calls, over a list kept here (the
    /// service's own hub comes with the service).
    /// </summary>
    public class DesktopCompanyHub : Hub
    {
        /// <summary>
        /// This is static and shared by every test using the hub. Each test adds a new Guid, so
        /// tests do not see each other's changes.
        /// </summary>
        public static readonly ConcurrentDictionary<Guid, bool> Favorites = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Toggling a Guid not in the list throws KeyNotFoundException, and SignalR sends that to
        /// the caller as an error.
        /// </summary>
        public bool ToggleCompanyFavoriteStatus(Guid companyGuid) => Favorites[companyGuid] = !Favorites[companyGuid];

        /// <summary>
        /// This is the shape the grid reads, for example [{"CompanyGuid":"…","EsFavorita":true}].
        /// </summary>
        public string GetAllCompaniesWithStatus() =>
            JsonConvert.SerializeObject(Favorites.Select(c => new { CompanyGuid = c.Key, EsFavorita = c.Value }));

        // As the service answers a failure it caught: the text "Error en" and the method.
        public string ToggleCompanyEnable(Guid companyGuid) =>
            Favorites.ContainsKey(companyGuid) ? GetAllCompaniesWithStatus() : "Error en ToggleCompanyEnable: no existe la empresa " + companyGuid;

        /// <summary>Deactivates a company: removed from the list and the list returned.</summary>
        public ToggleCompanyDelete ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            // An unknown Guid is ignored, and the answer is still isOK.
            Favorites.TryRemove(guidCompany, out _);
            return new ToggleCompanyDelete { isOK = true, data = GetAllCompaniesWithStatus() };
        }

        public SelectCompanyAndValidate SelectCompanyAndValidate(Guid companyGuid)
        {
            // Every Guid is allowed and comes back with RFC AAA010101AAA, which the selection test
            // asserts.
            var company = new CompaniesData { CompanyGuid = companyGuid, RFC = "AAA010101AAA", Alias = "Empresa", Data = "" };
            return new SelectCompanyAndValidate
            {
                eAcceso = eAcceso.Permitido,
                data = JsonConvert.SerializeObject(new[] { new { company.CompanyGuid, company.RFC, company.Alias, company.Data } }),
                currentCompany = new SelectedCompany { HasCompany = true, CompanyData = company }
            };
        }
    }

    /// <summary>The ADD hub's SACI state and the download hub's lists, for a company with no requests yet.</summary>
    public class DesktopADDHub : Hub
    {
        /// <summary>
        /// The result is returned with its defaults. With this answer the viewer test expects the
        /// warning for a system without SACI.
        /// </summary>
        public SaciAvailabilityResult GetSaciAvailabilityAsync() => new SaciAvailabilityResult();

        /// <summary>
        /// Id 2 is listed before Id 1, so the creation form test can tell that the window orders
        /// them by Id.
        /// </summary>
        public IxreNex.Models.ADD.Company[] GetAddCompanyList(string rfc) => new[]
        {
            new IxreNex.Models.ADD.Company { Id = "2", Name = "Segunda", RFC = "BBB010101BBB" },
            new IxreNex.Models.ADD.Company { Id = "1", Name = "Primera", RFC = "AAA010101AAA" }
        };
    }

    public class DesktopDownloadHub : Hub
    {
        /// <summary>
        /// These queues are static and shared. Tests find their own entries by their company's
        /// Guid.
        /// </summary>
        public static readonly ConcurrentQueue<DownloadRequest> Requests = new ConcurrentQueue<DownloadRequest>();
        public static readonly ConcurrentQueue<IxreNex.Models.Platforma.CfdiDownloadParameter> Started = new ConcurrentQueue<IxreNex.Models.Platforma.CfdiDownloadParameter>();
        public static readonly ConcurrentQueue<string> Cancelled = new ConcurrentQueue<string>();

        /// <summary>
        /// rfc is ignored; only the company Guid selects the requests.
        /// </summary>
        public DownloadRequest[] GetAllRequestByCompany(string rfc, Guid companyGuid) => Requests.Where(r => r.GuidCompany == companyGuid).ToArray();

        /// <summary>
        /// Returns null when the company has no request with that Id.
        /// </summary>
        public DownloadRequest GetRequestById(string rfc, Guid companyGuid, int id) => Requests.FirstOrDefault(r => r.GuidCompany == companyGuid && r.Id == id);

        public void ProcessDownload(IxreNex.Models.Platforma.CfdiDownloadParameter requestConfig) => Started.Enqueue(requestConfig);

        public IxreNex.Models.Connect.CompanyDownloadRequestStatus[] GetOverallRequestStatus() => new IxreNex.Models.Connect.CompanyDownloadRequestStatus[0];

        /// <summary>
        /// Kept as "rfc/guid/id", for example "AAA010101AAA/{guid}/12", which the cancel test looks
        /// for.
        /// </summary>
        public void CancelDownloadRequest(string rfc, Guid guidCompany, int id) => Cancelled.Enqueue($"{rfc}/{guidCompany}/{id}");

        public static readonly ConcurrentDictionary<Guid, IxreNex.Models.Download.DownloadDetail> Details = new ConcurrentDictionary<Guid, IxreNex.Models.Download.DownloadDetail>();

        /// <summary>
        /// Paging, dates, filter and sort are ignored and the whole record is returned. An unknown
        /// downloadGUID throws.
        /// </summary>
        public IxreNex.Models.Download.DownloadDetail GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber, int pageSize, DateTime? fechaInicio,
            DateTime? fechaFin, string tipoDocumento, string filterText, int sortField, string sortOrder) => Details[downloadGUID];

        public DownloadReqPackage[] GetAllPackagesByCompany(string rfc, Guid companyGuid) => new DownloadReqPackage[0];
    }

    /// <summary>
    /// The desktop program's window (IxreNex.WF.Forms.frmMain) under Xvfb with the WebView2
    /// stand-in, with no service listening: the start, and the page messages that need no service.
    /// </summary>
    public partial class DesktopProgramTests
    {
        // Nothing listens here: the port of the service as the program reads it ({DbLocation}\signal.dat).
        private const int NoServicePort = 18141;

        /// <summary>
        /// Writes {"Port":n} to signal.dat under DbLocation, for example {"Port":18141}. The folder
        /// is created first if it is missing.
        /// </summary>
        private static void PointAtService(int port)
        {
            var dbLocation = ConfigurationManager.AppSettings["DbLocation"];
            Directory.CreateDirectory(dbLocation);
            File.WriteAllText(Path.Combine(dbLocation, "signal.dat"), "{\"Port\":" + port + "}");
        }

        /// <summary>
        /// This is the writer of the latest Capture, read by Text and RunWithCompanyHub while it
        /// runs. xUnit runs one class's tests one at a time, so one writer at a time is enough.
        /// </summary>
        private static StringWriter _output;

        private static string Capture(Action run)
        {
            // Output comes from SignalR and timer threads too, so the writer is wrapped with
            // TextWriter.Synchronized.
            var output = _output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                run();
            }
            finally
            {
                // The console is restored even when run throws, so later tests write to the real
                // console.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// The window as its start leaves it before the service answers: the page host set up and
        /// listening to the page (the form's own LoadWebViewPageAsync), not shown, so no
        /// connection is tried.
        /// </summary>
        private static frmMain PageHost()
        {
            var form = new frmMain(new string[0]);
            // LoadWebViewPageAsync is non-public, so it is reached by reflection.
            var load = typeof(frmMain).GetMethod("LoadWebViewPageAsync", BindingFlags.Instance | BindingFlags.NonPublic);
            var started = (Task)load.Invoke(form, null);
            // The form made this thread a WinForms one: its awaits come back through the messages.
            for (int i = 0; i < 1000 && !started.IsCompleted; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Rethrows any failure of the page load here, not later.
            started.GetAwaiter().GetResult();
            return form;
        }

        private static void Post(frmMain form, string type, object payload)
        {
            // Sends the page's message as JSON, {"Type":type,"Payload":payload}, through the
            // WebMessageReceived event.
            form._webViewManager.WebView.CoreWebView2.RaiseWebMessageReceived(JsonConvert.SerializeObject(new { Type = type, Payload = payload }));
        }

        /// <summary>
        /// The test hub server's address, next to NoServicePort.
        /// </summary>
        private const string HubUrl = "http://localhost:18142";

        /// <summary>
        /// Runs page messages against the company hub above, through the window's company proxy,
        /// until the page has been sent the expected script.
        /// </summary>
        private static string RunWithCompanyHub(Action<frmMain> post, string lastScript, Func<bool> done = null)
        {
            return Capture(() =>
            {
                // MapSignalR finds Hub classes by reflection, so the three Desktop hubs above are
                // served here.
                using (WebApp.Start(HubUrl, app => app.MapSignalR()))
                using (var connection = new HubConnection(HubUrl))
                {
                    var form = PageHost();
                    var hub = connection.CreateHubProxy("DesktopCompanyHub");
                    var addHub = connection.CreateHubProxy("DesktopADDHub");
                    var downloadHub = connection.CreateHubProxy("DesktopDownloadHub");
                    // As the window listens to the download hub's pushes.
                    DownloadServiceBinding.RegisterDownloadPushHandlers(downloadHub, new DownloadServiceClientPush(form));
                    // The proxies are created before Start, so the client subscribes to all three
                    // hubs.
                    connection.Start().Wait(10000);
                    form._clientCompanyProxyRequest = new CompanyServiceProxy(form, connection, hub);
                    form._clientADDProxyRequest = new ADDServiceProxy(form, connection, addHub);
                    form._clientDownloadProxyRequest = new DownloadServiceProxy(form, connection, downloadHub);
                    post(form);
                    // Waits for done if it is given, otherwise for lastScript: at most 1000 rounds
                    // of 10 ms (about 10 s), without failing on timeout.
                    for (int i = 0; i < 1000 && !(done?.Invoke() ?? _output.ToString().Contains(lastScript)); i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    // The form is disposed inside the usings, before the connection and the server
                    // go away.
                    form.Dispose();
                }
            });
        }

        /// <summary>
        /// The program starts IxreNex.XMLService.exe from its folder (here the tests') when nothing
        /// listens: the ones it started, children of this process, are stopped.
        /// </summary>
        private static void StopStartedServices()
        {
            // In /proc/<pid>/stat, the fields after the ")" that closes the command name are the
            // state and then the parent pid. For "1234 (mono) S 987 …", the text after ") " splits
            // to "S", "987", so [1] is 987. LastIndexOf is used because the name itself may
            // contain ")" or spaces.
            var self = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            foreach (var proc in Directory.GetDirectories("/proc"))
            {
                // /proc also holds folders that are not processes, and processes can end while
                // being read. Both throw here and are skipped.
                try
                {
                    var stat = File.ReadAllText(Path.Combine(proc, "stat"));
                    if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] == self
                        && File.ReadAllText(Path.Combine(proc, "cmdline")).Contains("IxreNex.XMLService.exe"))
                        System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(proc))).Kill();
                }
                catch (Exception)
                {
                }
            }
        }

        [Fact]
        public void Start_WithoutService_RetriesThenTellsTheUserAndEnds()
        {
            PointAtService(NoServicePort);
            bool opened = false;
            System.Collections.Generic.List<string> boxes = null;
            var output = Capture(() =>
            {
                var window = new frmMain(new string[0]);
                // The program ends itself once its retries are spent, the service it starts from its
                // folder included (about 110 s); past 150 s the test closes it.
                using (new System.Threading.Timer(_ => window.BeginInvoke((Action)window.Close), null, 150000, Timeout.Infinite))
                {
                    boxes = WinFormsRun.Run(window, form => opened = form.Visible, closeWhenDone: false);
                }
            });

            // The services the program started are stopped before the asserts, so a failing assert
            // does not leave them running.
            StopStartedServices();
            Assert.True(opened);
            Assert.Contains("[WebView2] ready: stand-in, no page is rendered under Mono", output);
            Assert.Contains("Conectando con el servidor (intento 3/3)...", output);
            Assert.Contains("Reintentando conexión (3/3)...", output);
            Assert.Contains("No fue posible conectarse al servidor. contacte al administrador.", output);
            // The double space before "después" is part of the expected text.
            Assert.Contains("Error de Conexión: Error al conectar con el servidor: No se pudo conectar  después de 3 intentos.", boxes);
        }

        [Fact]
        public void About_SendsTheVersionAndAddressToThePage()
        {
            var output = Capture(() =>
            {
                var form = PageHost();
                Post(form, "WebViewMessage", new { providerType = "About", documentType = "https://docs.example/acerca" });
                form.Dispose();
            });

            Assert.Contains("[WebView2] script: openAboutModal({\"version\":\"0.0.0.0\",\"type\":\"BriteVex XML en linea+\",\"url\":\"https://docs.example/acerca\"});", output);
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            var form = PageHost();
            Post(form, "WebViewMessage", new { providerType = "Exit" });

            // The Exit handler has disposed the form by the time Post returns.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void JsRuntimeError_IsWrittenToTheLog()
        {
            var form = PageHost();
            // A new Guid makes the message found in the log this run's, not one from an earlier
            // run on the same day.
            var error = "ReferenceError: loadCompanie is not defined " + Guid.NewGuid();
            Post(form, "jsRuntimeError", new { value = error });
            form.Dispose();

            // One log per day in the program folder, for example Log15032024.txt for 15 March
            // 2024.
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", $"Log{DateTime.Now:ddMMyyyy}.txt");
            Assert.Contains(error, File.ReadAllText(logs));
        }

        /// <summary>
        /// The company configuration with no company open: only the loading panel comes and goes.
        /// </summary>
        [Fact]
        public void CompanyConfiguration_WithNoCompanyOpen_ShowsNoProfile()
        {
            var output = Capture(() =>
            {
                var form = PageHost();
                // The field is non-public. It is set here so the handler has a profile service to
                // call.
                typeof(frmMain).GetField("_companyProfileService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(form, new CompanyProfileService(form));
                // A new Guid that no company has, with no company open.
                Post(form, "WebViewMessage", new { providerType = "CompanyConfigurationManagerService", documentType = Guid.NewGuid().ToString() });
                form.Dispose();
            });

            Assert.Contains("[WebView2] script: loadingPanel(true, 'Cargando configuración')", output);
            Assert.Contains("[WebView2] script: loadingPanel(false)", output);
            Assert.DoesNotContain("showCompanyProps", output);
        }

        [Fact]
        public void CompanyFavorite_TogglesItOnTheServiceAndRedrawsTheGrid()
        {
            var company = Guid.NewGuid();
            // Set to false so that the toggle must turn it true. A Guid missing from the list
            // would make the hub's toggle throw.
            DesktopCompanyHub.Favorites[company] = false;

            var output = RunWithCompanyHub(form => Post(form, "WebViewMessage", new { providerType = "CompanyFavoriteService", documentType = company.ToString() }), "addRowToTable(");

            Assert.True(DesktopCompanyHub.Favorites[company]);
            Assert.Contains($"[WebView2] script: toggleClass('{company}')", output);
            Assert.Contains($"[WebView2] script: addRowToTable([{{\"CompanyGuid\":\"{company}\",\"EsFavorita\":true}}", output);
        }

        /// <summary>
        /// The service answers the enable toggle with its caught-error text: the page is told the
        /// company can't be enabled and gets the list again.
        /// </summary>
        [Fact]
        public void CompaniesEnable_ServiceError_ShowsTheErrorAndRedrawsTheGrid()
        {
            // Keeps the list non-empty so the redraw has a row to assert. The Guid posted below is
            // a different one, so the hub answers with its error text.
            DesktopCompanyHub.Favorites[Guid.NewGuid()] = false;

            // The handler redraws the grid, then shows the error: waiting for the error, not for a
            // "loadingPanel(false)" that an earlier test's handler may still write.
            var output = RunWithCompanyHub(form => Post(form, "WebViewMessage", new { providerType = "CompaniesEnable", documentType = Guid.NewGuid().ToString() }),
                "showError('No se puede habilitar la Empresa. Intente nuevamente.')");

            Assert.Contains("[WebView2] script: loadingPanel(true, 'Habilitando Empresa')", output);
            Assert.Contains("[WebView2] script: addRowToTable([{\"CompanyGuid\":", output);
            Assert.Contains("[WebView2] script: showError('No se puede habilitar la Empresa. Intente nuevamente.')", output);
            // The service's error text is not passed to the page; only the fixed message is.
            Assert.DoesNotContain("Error en ToggleCompanyEnable", output);
        }

        /// <summary>
        /// Selecting a company the service allows: it becomes the window's current company and the
        /// page is told which one it is and given its (empty) request table.
        /// </summary>
        [Fact]
        public void CompanySelection_MakesItTheCurrentCompanyAndLoadsItsRequests()
        {
            var company = Guid.NewGuid();
            frmMain window = null;

            var output = RunWithCompanyHub(form =>
            {
                window = form;
                Post(form, "WebViewMessage", new { providerType = "CompanySelection", documentType = company.ToString() });
            }, "initializeDatatable([])");

            // GuidCompanySelected is the Guid the hub's answer carried.
            Assert.Equal(company, window.GuidCompanySelected);
            Assert.Equal("AAA010101AAA", window.CurrentCompany.CompanyData.RFC);
            Assert.Contains($"[WebView2] script: mostrarEmpresaE('{company}');", output);
            Assert.Contains("[WebView2] script: updateCurrentCompanyRowText(\"AAA010101AAA\" )", output);
            // The table is empty: the download hub has no request for this new Guid.
            Assert.Contains("[WebView2] script: initializeDatatable([])", output);
            Assert.DoesNotContain("showError", output);
        }

        /// <summary>
        /// The company list that the page asks for when it loads: drawn from the service's list
        /// on the window's thread.
        /// </summary>
        [Fact]
        public void CompaniesListLoad_DrawsTheServiceListInTheGrid()
        {
            var company = Guid.NewGuid();
            DesktopCompanyHub.Favorites[company] = true;

            var output = RunWithCompanyHub(form =>
            {
                // The list is drawn through the window's message queue.
                var handle = form.Handle;
                Post(form, "WebViewMessage", new { providerType = "CompaniesListLoad" });
            }, "loadingPanel(false)");

            Assert.Contains("[WebView2] script: loadingPanel(true, 'Cargando Gestor de Empresas')", output);
            // Inside JSON.parse('…') the quotes reach the page escaped as \", so the expected text
            // has \\\" in C#.
            Assert.Contains($"[WebView2] script: addRowToTable(JSON.parse('[{{\\\"CompanyGuid\\\":\\\"", output);
            Assert.Contains($"{company}\\\",\\\"EsFavorita\\\":true}}", output);
        }

        /// <summary>
        /// The new-company form: its checkboxes set and the service's ADD companies, ordered by Id.
        /// </summary>
        [Fact]
        public void CompanyCreationModal_ShowsTheFormWithTheAddCompanies()
        {
            var output = RunWithCompanyHub(form =>
            {
                typeof(frmMain).GetField("_companyProfileService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(form, new CompanyProfileService(form));
                Post(form, "WebViewMessage", new { providerType = "CompanyCreationModalService" });
            }, "ADDCompanies([");

            Assert.Contains("[WebView2] script: showCompanyProps(\"CompanyModal\")", output);
            var script = output.Split('\n').Single(l => l.StartsWith("[WebView2] script: ADDCompanies("));
            // Id 1 comes before Id 2, although the hub lists 2 first.
            Assert.True(script.IndexOf("\"Id\":\"1\",\"Name\":\"Primera\"") < script.IndexOf("\"Id\":\"2\",\"Name\":\"Segunda\""));
            Assert.EndsWith("], \"true\");", script.TrimEnd());
        }

        /// <summary>
        /// Opens a company the way a selection would, with the RFC that the cancel record and the
        /// export carry.
        /// </summary>
        private static void OpenCompany(frmMain form, Guid company)
        {
            form.guidCompany = company;
            form.CurrentCompany = new CurrentCompany(new SelectedCompany
            {
                HasCompany = true,
                CompanyData = new CompaniesData { CompanyGuid = company, RFC = "AAA010101AAA" }
            });
        }

        /// <summary>
        /// A download asked for from the page: the user is told what was asked for, the row shows
        /// at once and the request reaches the service with the page's dates and kind.
        /// </summary>
        [Fact]
        public void Download_FromThePage_ReachesTheServiceAndShowsItsRow()
        {
            PointAtService(NoServicePort);
            var company = Guid.NewGuid();
            var request = "{\"fechaInicial\":\"01/03/2026\",\"fechaFinal\":\"31/03/2026\",\"emitidos\":false,\"recibidos\":true,\"directorio\":\"descargas\"}";
            string output = null;
            var boxes = WinFormsRun.Run(new Form(), _ => output = RunWithCompanyHub(form =>
            {
                var handle = form.Handle;
                OpenCompany(form, company);
                Post(form, "WebViewMessage", new { providerType = "ManageDownloaderProvider", documentType = request, value = "0" });
            }, "addRowToDataTable("));
            // ProcessDownload can arrive after the row is drawn, so the test waits up to 500
            // rounds of 10 ms (5 s) for it.
            for (int i = 0; i < 500 && !DesktopDownloadHub.Started.Any(p => p.guidCompany == company); i++)
                Thread.Sleep(10);

            Assert.Contains("Descarga: Se solicitó la descarga de los comprobantes recibidos del 01/03/2026 al 31/03/2026.", boxes);
            Assert.Contains("\"Tipo_de_Descarga\":\"Recibidos\",\"Rangos_de_fecha\":\"01/03/2026 - 31/03/2026\",\"Activa\":\"Procesando\"", output);
            var started = DesktopDownloadHub.Started.Single(p => p.guidCompany == company);
            Assert.Equal(new DateTime(2026, 3, 1), started.FromDate);
            // The final date is taken to the end of its day: 31/03/2026 becomes 2026-03-31
            // 23:59:59.
            Assert.Equal(new DateTime(2026, 3, 31, 23, 59, 59), started.ToDate);
            Assert.True(started.IncludeReceived);
            Assert.False(started.IncludeEmmited);
            Assert.Equal("descargas", started.Directory);
        }

        /// <summary>
        /// Refreshing the open company's requests: each comes back as a row of the table.
        /// </summary>
        [Fact]
        public void RefreshRequestList_DrawsTheCompanyRequests()
        {
            var company = Guid.NewGuid();
            // Id 7 is shown as "00007", five digits padded with zeros.
            DesktopDownloadHub.Requests.Enqueue(new DownloadRequest
            {
                Id = 7, GuidCompany = company, DownloadGUID = Guid.NewGuid(), FechaSolicitud = new DateTime(2026, 4, 2, 9, 30, 0),
                FechaInicial = new DateTime(2026, 3, 1), FechaFinal = new DateTime(2026, 3, 31), IncluyeRecibidos = true,
                Progress = EDownloadProgress.COMPLETADO, TotalDocumentos = 0
            });

            var output = RunWithCompanyHub(form =>
            {
                OpenCompany(form, company);
                Post(form, "WebViewMessage", new { providerType = "RefreshRequestListService" });
            }, "initializeDatatable(");

            // With TotalDocumentos 0 the status reads "sin documentos", with the space before the
            // comma as the page gets it.
            Assert.Contains("[WebView2] script: initializeDatatable([{\"ID\":\"00007\",\"Fecha\":\"02/04/2026 09:30\",\"Tipo_de_Descarga\":\"Recibidos\",\"Rangos_de_fecha\":\"01/03/2026 - 31/03/2026\",\"Activa\":\"Descarga completada , sin documentos\"", output);
        }

        /// <summary>
        /// Cancelling the request the page shows: the service is asked to cancel it and the
        /// confirmation closes.
        /// </summary>
        [Fact]
        public void DisableProcess_CancelsTheRequestOnTheService()
        {
            var company = Guid.NewGuid();

            var output = RunWithCompanyHub(form =>
            {
                OpenCompany(form, company);
                // Straight from the list, no request's documents opened before.
                Post(form, "WebViewMessage", new { providerType = "DisableProcess", documentType = "12" });
            }, "closeModalConfirmCancel()");

            Assert.Contains("[WebView2] script: loadingPanel(true, 'Cancelando solicitud')", output);
            // The RFC comes from OpenCompany, and 12 from documentType.
            Assert.Contains($"AAA010101AAA/{company}/12", DesktopDownloadHub.Cancelled);
        }

        /// <summary>
        /// Exporting the request's documents but one the user unticked: the workbook holds the
        /// others and the page is told where it is.
        /// </summary>
        [Fact]
        public void Export_WritesTheSelectedDocumentsToAWorkbook()
        {
            var company = Guid.NewGuid();
            var download = Guid.NewGuid();
            // Of the two documents, only the one marked unticked is left out of the export.
            Guid kept = Guid.NewGuid(), unticked = Guid.NewGuid();
            DesktopDownloadHub.Requests.Enqueue(new DownloadRequest { Id = 9, GuidCompany = company, DownloadGUID = download });
            DesktopDownloadHub.Details[download] = new IxreNex.Models.Download.DownloadDetail
            {
                Records = new System.Collections.Generic.List<DownloadReqDocument>
                {
                    new DownloadReqDocument { Uuid = kept, RfcEmisor = "EMI010101AAA", Monto = "$1,234.50", FechaEmision = new DateTime(2026, 3, 5) },
                    new DownloadReqDocument { Uuid = unticked, RfcEmisor = "OTR010101AAA", Monto = "10" }
                }
            };

            var output = RunWithCompanyHub(form =>
            {
                OpenCompany(form, company);
                // Select all with an exception list means every document of request 9 but the
                // unticked one.
                Post(form, "Export", new { Id = "9", isSelectAll = true, uuidExceptions = new[] { unticked.ToString() } });
            }, "exportSelected(");

            var script = output.Split('\n').Single(l => l.StartsWith("[WebView2] script: exportSelected("));
            // 34 is the length of "[WebView2] script: exportSelected(". What lies between it and
            // the last ")" is the JSON result.
            var result = Newtonsoft.Json.Linq.JObject.Parse(script.Substring(34, script.LastIndexOf(')') - 34));
            Assert.True((bool)result["success"]);
            var file = (string)result["message"];
            try
            {
                using (var workbook = new ClosedXML.Excel.XLWorkbook(file))
                {
                    var sheet = workbook.Worksheet("Comprobantes");
                    Assert.Equal("UUID", sheet.Cell(1, 1).GetString());
                    Assert.Equal(kept.ToString().ToUpperInvariant(), sheet.Cell(2, 1).GetString());
                    // The text "$1,234.50" is written to column 5 as the number 1234.50.
                    Assert.Equal(1234.50m, sheet.Cell(2, 5).GetValue<decimal>());
                    // Row 3 is empty because the unticked document was not written.
                    Assert.True(sheet.Cell(3, 1).IsEmpty());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The service pushes a request's progress: the open company's row is updated on the page,
        /// another company's is not.
        /// </summary>
        [Fact]
        public void UpdateDownloadPush_UpdatesTheOpenCompanysRowOnly()
        {
            var company = Guid.NewGuid();
            // Both requests have 10 documents, but only the own one gets a package with 3 done.
            DownloadRequest Request(int id, Guid guidCompany) => new DownloadRequest
            {
                Id = id, GuidCompany = guidCompany, DownloadGUID = Guid.NewGuid(), IncluyeEmitidos = true,
                Progress = EDownloadProgress.CFDI, TotalDocumentos = 10
            };
            var other = Request(4, Guid.NewGuid());
            var own = Request(5, company);

            var output = RunWithCompanyHub(form =>
            {
                var handle = form.Handle;
                OpenCompany(form, company);
                // Pushes to every client through the hub context, as the service does, with no
                // call from the window.
                var clients = GlobalHost.ConnectionManager.GetHubContext<DesktopDownloadHub>().Clients.All;
                // A request of another company: its row "00004" must not reach the page.
                clients.UpdateDownload(new CFDIDownloadedEventArgs { EventArgs = new ScrappProgressEventArgs { Request = other } });
                clients.UpdateDownload(new CFDIDownloadedEventArgs
                {
                    EventArgs = new ScrappProgressEventArgs { Request = own },
                    Packages = new System.Collections.Generic.List<DownloadReqPackage> { new DownloadReqPackage { DownloadGuid = own.DownloadGUID, DocumentosCompletados = 3 } }
                });
            }, "evUpdateDownloadRecord(");

            Assert.Contains("[WebView2] script: evUpdateDownloadRecord({\"ID\":\"00005\"", output);
            // "3 / 10" is the package's DocumentosCompletados over the request's TotalDocumentos.
            Assert.Contains("\"Activa\":\"Solicitud procesada 3 / 10\",\"Progreso\":\"INICIO\",\"Tiene_Metadata\":true,\"Cancel\":true", output);
            Assert.DoesNotContain("00004", output);
        }

        /// <summary>
        /// The viewer with SACI down and no viewer program set: the user is warned, the start
        /// fails and is reported in a message that closes itself.
        /// </summary>
        [Fact]
        public void Visor_WithoutSaciOrViewer_WarnsAndReportsTheFailedStart()
        {
            string failure = null;
            // There is no script to wait for. The run ends once a NonBlockingMessageBox is open,
            // and its Text is kept.
            var boxes = WinFormsRun.Run(new Form(), _ => RunWithCompanyHub(form =>
            {
                var handle = form.Handle;
                OpenCompany(form, Guid.NewGuid());
                Post(form, "WebViewMessage", new { providerType = "ManageVisorProvider" });
            }, null, () => (failure = Application.OpenForms.OfType<NonBlockingMessageBox>().FirstOrDefault()?.Text) != null));

            Assert.Contains("SISTEMA SIN SACI: Se perderán explorar los comprobantes fiscales de las dos últimas semanas ya que no se encontró un Fiscal en Línea funcionando", boxes);
            Assert.Equal("Release102", failure);
        }

        /// <summary>
        /// The window against the service's own host (store and hubs on a temporary folder): the
        /// company jobs raised from the page, the scripts sent back and the service's store after each.
        /// </summary>
        [Fact]
        public void CompanyJobs_AgainstTheService_ChangeItsStore()
        {
            using var store = new StorageTestStore();
            using var fiel = TestFiel.Vigente("EEE010101EEE");
            var host = new XmlServiceHost(store.BasePath, 18260);
            // Off this thread: after a window was made here, its awaits would wait for this thread.
            Task.Run(host.StartAsync).GetAwaiter().GetResult();
            // The store starts empty, so this is null until a company is saved and that company
            // after. More than one throws.
            CompaniesData Stored() => Task.Run(() => store.Query.ObtenerTodasEmpresasAsync()).GetAwaiter().GetResult().SingleOrDefault();
            try
            {
                Capture(() =>
                {
                    using var connection = new HubConnection("http://localhost:18260/");
                    var form = PageHost();
                    var handle = form.Handle;
                    var company = connection.CreateHubProxy("HubCompanyService");
                    var add = connection.CreateHubProxy("HubADDService");
                    var download = connection.CreateHubProxy("HubDownloadService");
                    connection.Start().Wait(10000);
                    form._clientCompanyProxyRequest = new CompanyServiceProxy(form, connection, company);
                    form._clientADDProxyRequest = new ADDServiceProxy(form, connection, add);
                    form._clientDownloadProxyRequest = new DownloadServiceProxy(form, connection, download);
                    typeof(frmMain).GetField("_companyProfileService", BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(form, new CompanyProfileService(form));

                    // Each page message, until the page has been sent the given script.
                    string Output() { lock (Console.Out) return _output.ToString(); }
                    string Step(string type, object payload, params string[] last)
                    {
                        // Only text written after this post counts, so scripts from earlier steps
                        // do not end the wait.
                        var from = Output().Length;
                        Post(form, type, payload);
                        // Every script in last must appear: at most 2000 rounds of 10 ms (about 20
                        // s).
                        for (int i = 0; i < 2000 && !last.All(Output().Substring(from).Contains); i++)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        return Output().Substring(from);
                    }
                    // Only the .cer path changes between the two saves. The other fields are the
                    // company the asserts check.
                    string Save(string cer) => Step("WebViewMessage", new
                    {
                        providerType = "CompanyCreationService",
                        documentType = JsonConvert.SerializeObject(new
                        {
                            cer, key = fiel.KeyPath, password = fiel.Password, rfc = "EEE010101EEE", razonsocial = "", nombre = "Empresa por la ventana",
                            isAutomatic = true, isCompanyEmited = true, isCompanyReceived = false, pathDownload = "descargas",
                            cuid = Guid.Empty.ToString(), exportGuid = Guid.Empty.ToString(), importGuid = Guid.Empty.ToString(), isNewAdd = "false"
                        })
                    }, "loadingPanel(false)");

                    // Without the .cer the company is not registered.
                    var output = Save("");
                    Assert.Contains("[WebView2] script: loadingPanel(true, 'Validando datos.')", output);
                    Assert.Null(Stored());

                    // The error log (under Mono in the working folder's C:), where the second makeConfigs' failure goes.
                    var errorLog = Path.Combine("C:", "DescargasSyvaTec", "Bitacoras servicios", $"Orchestrator_log_{DateTime.Now:yyyyMMdd}.txt");
                    // Only lines added after this length count as this save's.
                    var logged = File.Exists(errorLog) ? File.ReadAllText(errorLog).Length : 0;
                    output = Save(fiel.CerPath);
                    // razonsocial is sent empty, and the page gets the uppercase nombre in its
                    // place.
                    Assert.Contains("[WebView2] script: makeConfigs({\"uuid\":\"string\",\"razonsocial\":\"EMPRESA POR LA VENTANA\"", output);
                    // The failure is written off this thread, so the test waits up to 50 rounds of
                    // 100 ms (5 s) for it.
                    for (int i = 0; i < 50 && !(File.Exists(errorLog) && File.ReadAllText(errorLog).Substring(logged).Contains("Error al guardar la empresa")); i++)
                        Thread.Sleep(100);
                    Assert.Contains("Error al guardar la empresa", File.ReadAllText(errorLog).Substring(logged));
                    var created = Stored();
                    Assert.Equal("EEE010101EEE", created.RFC);
                    // These follow isAutomatic, isCompanyEmited and isCompanyReceived in the saved
                    // data.
                    Assert.True(created.TieneFIEL && created.EsDescargaAutomatica && created.IncluyeEmitidos && !created.IncluyeRecibidos);
                    Assert.Equal(fiel.KeyPath, Task.Run(() => store.Query.ObtenerFielPorCompanyGuidAsync(created.CompanyGuid)).GetAwaiter().GetResult().KeyFullPath);
                    var guid = created.CompanyGuid.ToString();

                    output = Step("WebViewMessage", new { providerType = "CompaniesListLoad" }, "loadingPanel(false)");
                    Assert.Contains("EEE010101EEE", output.Split('\n').Single(l => l.StartsWith("[WebView2] script: addRowToTable(")));

                    output = Step("WebViewMessage", new { providerType = "CompanyFavoriteService", documentType = guid }, "addRowToTable(");
                    Assert.Contains($"[WebView2] script: toggleClass('{guid}')", output);
                    Assert.True(Stored().EsFavorita);

                    output = Step("WebViewMessage", new { providerType = "CompanySelection", documentType = guid }, "updateCurrentCompanyRowText(", "initializeDatatable(");
                    Assert.Contains($"[WebView2] script: mostrarEmpresaE('{guid}');", output);
                    Assert.Contains("[WebView2] script: updateCurrentCompanyRowText(\"EEE010101EEE\" )", output);
                    // Allowed (it has its FIEL): it stays the current company.
                    Assert.Equal("EEE010101EEE", form.CurrentCompany.CompanyData.RFC);

                    // Without its FIEL's password the service refuses.
                    output = Step("WebViewMessage", new { providerType = "CompaniesDelete", documentType = guid, value = "{\"password\":\"\"}" }, "showsnackbar(");
                    Assert.Contains("[WebView2] script: showsnackbar(\"La contraseña de la FIEL es incorrecta.\", \"error\", 6000);", output);
                    Assert.True(Stored().EsActiva);

                    output = Step("WebViewMessage", new { providerType = "CompaniesDelete", documentType = guid, value = JsonConvert.SerializeObject(new { password = fiel.Password }) }, "Empresa desactivada");
                    Assert.Contains("[WebView2] script: disableControls()", output);
                    Assert.Contains("[WebView2] script: addRowToTable([{", output);
                    Assert.False(Stored().EsActiva);

                    output = Step("WebViewMessage", new { providerType = "CompaniesEnable", documentType = guid }, "addRowToTable(");
                    Assert.Contains("[WebView2] script: addRowToTable([{", output);
                    Assert.True(Stored().EsActiva);
                    form.Dispose();
                });
            }
            finally
            {
                Task.Run(host.StopAsync).GetAwaiter().GetResult();
            }
        }

        [Fact]
        public void CompaniesDelete_RemovesTheCompanyAndRedrawsTheGrid()
        {
            var company = Guid.NewGuid();
            DesktopCompanyHub.Favorites[company] = false;

            // The test hub takes any password and removes the company.
            var output = RunWithCompanyHub(form => Post(form, "WebViewMessage", new
            {
                providerType = "CompaniesDelete", documentType = company.ToString(), value = JsonConvert.SerializeObject(new { password = "secreta" })
            }), "Empresa desactivada");

            Assert.False(DesktopCompanyHub.Favorites.ContainsKey(company));
            Assert.Contains("[WebView2] script: addRowToTable([", output);
            Assert.Contains("[WebView2] script: showsnackbar(\"Empresa desactivada\", \"success\", 6000);", output);
        }
    }
}
