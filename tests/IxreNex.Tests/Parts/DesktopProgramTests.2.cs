/*
 * Runs the desktop program's download and extra-parameter features end to end against a live
 * XmlServiceHost, and checks how the download, company and ADD hub connections behave when the
 * service is down, drops the socket, or is disposed mid-connect. The end-to-end tests build a page
 * host form, wire its proxies to one SignalR HubConnection, post page messages to it and pump the
 * message loop until the captured output, the downloads folder or the ADD shows the result; each
 * script the page gets is written as one "[WebView2] script: " line, which Text and the assertions
 * search. Process-wide state (the SAT addresses in the app settings, ServiceLocator.ADDService) is
 * changed and put back in finally blocks. The connection tests reach the private
 * CheckConnectionHealth by reflection and run it on the thread pool, as the monitor's timer does.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Communication.DownloadService;
using IxreNex.WF.Forms;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Infrastructure;
using IxreNex.XmlDownload;
using IxreNex.XMLService;
using Microsoft.AspNet.SignalR.Client;
using SatWebService;
using SyvaTec.Utils;
using Xunit;

namespace IxreNex.Tests
{
    public partial class DesktopProgramTests
    {
        /// <summary>
        /// Port the XmlServiceHost of the download test listens on; PointAtService points the
        /// program's clients at it.
        /// </summary>
        private const int ServicePort = 18281;

        // What the run has written so far (Console.Out is the synchronized writer while it runs).
        private static string Text()
        {
            // A synchronized TextWriter locks on itself for each write, so taking the same lock
            // keeps a read from seeing a line half written by a SignalR or thread-pool callback.
            lock (Console.Out)
                return _output.ToString();
        }

        /// <summary>
        /// Waits up to 3000 rounds of 10 ms, about 30 s plus the time the handlers take, and
        /// returns silently on timeout, so a condition never met shows up as a failed assertion
        /// afterwards rather than here.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++)
            {
                // Runs queued window messages, which is where NavigationCompleted (BeginInvoke)
                // and page messages from other threads (Invoke) reach the form; a plain Sleep loop
                // would never let them run.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The download jobs against the service itself (its host, the SAT stand-in serving the
        /// CFDI folder of SatWebServiceTests, a company with its FIEL stored): the download the
        /// page asks for runs to its end and comes back as pushes, the request list and the
        /// request's documents are drawn, and cancelling the request changes its status there.
        /// </summary>
        [Fact]
        public void DownloadJobs_AgainstTheService_StartFollowListAndCancel()
        {
            const string rfc = "EPR010101AB1";
            // The program's hub connections go to ServicePort, where host is started below.
            PointAtService(ServicePort);
            // The SAT stand-in on a port of this test's own: the settings the service reads point at it.
            var settings = ConfigurationManager.AppSettings;
            // AppSettings is read-only once loaded, and assigning a key to it throws; clearing the
            // internal flag lets the test rewrite the SAT addresses in this process.
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            // Moves each SAT address from port 18091 to 18282; the finally block moves them back,
            // since the settings are shared by every later test in the process.
            foreach (var clave in ServicioSat.ClavesDirecciones)
                settings[clave] = settings[clave].Replace(":18091/", ":18282/");
            using (var fiel = TestFiel.Vigente(rfc))
            using (var carpeta = new SatWebServiceTests.CarpetaDePrueba())
            using (var sat = SatWebServiceTests.Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                var company = StorageTestStore.Company(rfc);
                store.Storage.GuardarEmpresaAsync(company).Wait();
                // The password is stored encrypted, as the program saves it; the service decrypts
                // it when it signs the SAT requests with this FIEL.
                store.Storage.GuardarFielAsync(new FielRow
                {
                    CompanyGuid = company.CompanyGuid, RFC = rfc, CertificateName = "fiel.cer", KeyName = "fiel.key",
                    CertificateFullPath = fiel.CerPath, KeyFullPath = fiel.KeyPath, Password = EncryptAndDecrypt.Encrypt(fiel.Password)
                }).Wait();
                var host = new XmlServiceHost(store.BasePath, ServicePort);
                host.StartAsync().Wait();
                string output = null;
                try
                {
                    var descargas = store.BasePath + "/descargas";
                    // Dates are day/month/year: 01/03/2024 to 31/03/2024 is all of March, which
                    // comes back in the request's Rangos_de_fecha at the assertion below.
                    var request = "{\"fechaInicial\":\"01/03/2024\",\"fechaFinal\":\"31/03/2024\",\"emitidos\":true,\"recibidos\":true,\"directorio\":\"" + descargas + "\"}";
                    WinFormsRun.Run(new Form(), _ => output = Capture(() =>
                    {
                        using (var connection = new HubConnection(host.Url))
                        {
                            var form = PageHost();
                            // Reading Handle creates the form's window; without it, the proxies'
                            // Invoke and BeginInvoke calls to the form would throw instead of
                            // reaching the page.
                            var handle = form.Handle;
                            var downloadHub = connection.CreateHubProxy("HubDownloadService");
                            // Both hub proxies are created, and the push handlers attached, before
                            // connection.Start: the SignalR client subscribes only to the hubs
                            // whose proxies exist when it starts.
                            DownloadServiceBinding.RegisterDownloadPushHandlers(downloadHub, new DownloadServiceClientPush(form));
                            var companyHub = connection.CreateHubProxy("HubCompanyService");
                            form._clientCompanyProxyRequest = new CompanyServiceProxy(form, connection, companyHub);
                            form._clientDownloadProxyRequest = new DownloadServiceProxy(form, connection, downloadHub);
                            // A start that times out is not reported here; the pumps below then
                            // wait out their 30 s and the assertions fail.
                            connection.Start().Wait(10000);
                            // The company open on the service for this connection (its pushes come to it).
                            companyHub.Invoke<SelectedCompany>("SelectCompanyByGuid", company.CompanyGuid).Wait(10000);
                            form.guidCompany = company.CompanyGuid;
                            form.CurrentCompany = new CurrentCompany(new SelectedCompany { HasCompany = true, CompanyData = company });

                            Post(form, "WebViewMessage", new { providerType = "ManageDownloaderProvider", documentType = request, value = "0" });
                            // Until the service says the request is complete and both packages' CFDI are in its folder.
                            Pump(() => Text().Contains("\"Activa\":\"Descarga completada") && System.IO.Directory.Exists(descargas)
                                && System.IO.Directory.GetFiles(descargas, "*.xml", System.IO.SearchOption.AllDirectories).Length == 3);
                            Post(form, "WebViewMessage", new { providerType = "RefreshRequestListService" });
                            Pump(() => Text().Contains("script: initializeDatatable("));
                            // documentType "1" is the request's ID, the one the list shows as
                            // "00001" and GetRequestById reads back below.
                            Post(form, "WebViewMessage", new { providerType = "BaseLoadListService", documentType = "1", hasMetadata = true });
                            Pump(() => Text().Contains("script: initializeDatatableDetails("));
                            // Cancelling is only checked once the request is complete and listed;
                            // the status push reads "Interrumpido".
                            Post(form, "WebViewMessage", new { providerType = "DisableProcess", documentType = "1" });
                            Pump(() => Text().Contains("\"Activa\":\"Interrumpido\""));
                            form.Dispose();
                        }
                    }));

                    // The first row the page draws for a new download has an ID starting with
                    // dashes, before the list is refreshed with the stored "00001".
                    Assert.Contains("script: addRowToDataTable({\"ID\":\"-----", output);
                    Assert.Contains("\"Rangos_de_fecha\":\"01/03/2024 - 31/03/2024\",\"Activa\":\"Descarga completada  3 / 3\"", output);
                    Assert.Contains("script: initializeDatatable([{\"ID\":\"00001\"", output);
                    // Each script is exactly one output line because the core's Write escapes \r
                    // and \n, so the first line with this prefix holds the whole details table.
                    var details = output.Split('\n').First(l => l.StartsWith("[WebView2] script: initializeDatatableDetails("));
                    // The UUIDs are lowercased because the details table writes them in lowercase.
                    Assert.All(new[] { SatWebServiceTests.UuidEmitido1, SatWebServiceTests.UuidEmitido2, SatWebServiceTests.UuidRecibido },
                        uuid => Assert.Contains(uuid.ToLower(), details));
                    // A fresh connection after the form's is closed, to read the request's status
                    // as the service stored it rather than as the page was told.
                    using (var connection = new HubConnection(host.Url))
                    {
                        var hub = connection.CreateHubProxy("HubDownloadService");
                        connection.Start().Wait(10000);
                        var cancelled = hub.Invoke<DownloadRequest>("GetRequestById", rfc, company.CompanyGuid, 1).Result;
                        // EstatusDescarga holds the enum's number as text, hence the cast to int
                        // and ToString.
                        Assert.Equal(((int)IxreNex.Models.EDownloadProgress.CANCELADO).ToString(), cancelled.EstatusDescarga);
                    }
                }
                finally
                {
                    // Stopped and settings restored even when an assertion failed, so the port and
                    // the SAT addresses are free for the next test.
                    host.StopAsync().Wait(20000);
                    foreach (var clave in ServicioSat.ClavesDirecciones)
                        settings[clave] = settings[clave].Replace(":18282/", ":18091/");
                }
            }
        }

        /// <summary>
        /// The download hub's connection with the service down: a monitor tick that comes while
        /// the reconnect of an earlier one is still waiting out its backoff starts no second
        /// reconnect, so one loop alone replaces the connection.
        /// </summary>
        [Fact]
        public void DownloadConnection_TickDuringAReconnect_StartsNoSecondOne()
        {
            PointAtService(NoServicePort);
            var output = Capture(() =>
            {
                using (var connection = new DownloadServiceConnection<DownloadServiceClientPush>("HubDownloadService", null, maxRetries: 1))
                {
                    // What each 30 s tick of the monitor runs, on the thread pool as the timer runs it.
                    var tick = typeof(DownloadServiceConnection<DownloadServiceClientPush>).GetMethod("CheckConnectionHealth", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Task.Run<Task> hands back the health check's own task without awaiting it,
                    // so first is the reconnect still in its retry wait when the second tick
                    // starts.
                    var first = Task.Run<Task>(() => (Task)tick.Invoke(connection, null)).Result;
                    var second = Task.Run<Task>(() => (Task)tick.Invoke(connection, null)).Result;
                    Assert.False(first.IsCompleted);
                    // The second tick returns at once because a reconnect is already under way.
                    Assert.True(second.IsCompleted);
                    Assert.True(first.Wait(20000));
                }
            });
            // Exactly one "Conectando" line means the second tick made no connection attempt of
            // its own.
            Assert.Single(output.Split('\n'), l => l.StartsWith("Conectando a SignalR en: http://localhost:" + NoServicePort + "/"));
        }

        /// <summary>
        /// The download hub's connection with the service down: a monitor tick's reconnect that
        /// spends its attempts faults ConnectionStarted, as the first connect does, so whoever
        /// awaits it does not wait forever.
        /// </summary>
        [Fact]
        public void DownloadConnection_ReconnectThatFails_FaultsConnectionStarted()
        {
            PointAtService(NoServicePort);
            Capture(() =>
            {
                using (var connection = new DownloadServiceConnection<DownloadServiceClientPush>("HubDownloadService", null, maxRetries: 1))
                {
                    var tick = typeof(DownloadServiceConnection<DownloadServiceClientPush>).GetMethod("CheckConnectionHealth", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Task.Run(Func<Task>) unwraps, so this waits for the whole reconnect, with
                    // its single retry spent, to end.
                    Assert.True(Task.Run(() => (Task)tick.Invoke(connection, null)).Wait(20000));
                    Assert.True(connection.ConnectionStarted.IsFaulted);
                }
            });
        }

        /// <summary>
        /// The download hub's connection closed while it connects: Dispose during a connect
        /// attempt that then fails ends the connect quietly, and Dispose during a monitor tick's
        /// reconnect ends that reconnect, which makes no connection after it.
        /// </summary>
        [Fact]
        public void DownloadConnection_DisposedDuringAConnectOrAReconnect_EndsThere()
        {
            // A listener that drops each connection after 1 s, so the attempt fails after Dispose.
            const int DroppingPort = 18143;
            // Connections to this port are accepted, so an attempt neither fails at once nor
            // completes; the client is closed 1 s later.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, DroppingPort);
            listener.Start();
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        // Throws once listener.Stop runs in the finally block, and the empty catch
                        // ends the loop there.
                        var client = await listener.AcceptTcpClientAsync();
                        _ = Task.Delay(1000).ContinueWith(_ => client.Close());
                    }
                }
                catch (Exception)
                {
                }
            });
            try
            {
                Capture(() =>
                {
                    PointAtService(DroppingPort);
                    var connecting = new DownloadServiceConnection<DownloadServiceClientPush>("HubDownloadService", null, maxRetries: 2);
                    var connect = Task.Run(connecting.ConnectWithRetriesAsync);
                    // 300 ms puts Dispose inside the first attempt, before the listener closes it
                    // at about 1 s.
                    Thread.Sleep(300);
                    connecting.Dispose();
                    // Wait throws if the task faulted, so a true result means the connect ended
                    // without error and made no further retry after Dispose.
                    Assert.True(connect.Wait(20000));
                    var companies = new CompanyServiceConnection<CompanyServiceClientPush>("HubCompanyService", null, maxRetries: 2);
                    var add = new ADDServiceConnection<ADDServiceClientPush>("HubADDService", null, maxRetries: 2);
                    // The company and ADD connections go through the same attempt-then-dispose
                    // sequence, started together against the same dropping port.
                    var connects = new[] { Task.Run(companies.ConnectWithRetriesAsync), Task.Run(add.ConnectWithRetriesAsync) };
                    Thread.Sleep(300);
                    companies.Dispose();
                    add.Dispose();
                    Assert.True(Task.WaitAll(connects, 20000));

                    PointAtService(NoServicePort);
                    var reconnecting = new DownloadServiceConnection<DownloadServiceClientPush>("HubDownloadService", null, maxRetries: 2);
                    // With no service, this first connect spends its two retries; its outcome is
                    // not checked, only that the health check then has a connection to replace.
                    Task.Run(reconnecting.ConnectWithRetriesAsync).Wait(20000);
                    var tick = typeof(DownloadServiceConnection<DownloadServiceClientPush>).GetMethod("CheckConnectionHealth", BindingFlags.Instance | BindingFlags.NonPublic);
                    var reconnect = Task.Run(() => (Task)tick.Invoke(reconnecting, null));
                    Thread.Sleep(500);
                    // Disposed 500 ms into the tick's reconnect, while it is still retrying.
                    reconnecting.Dispose();
                    Assert.True(reconnect.Wait(20000));
                    // Null means the reconnect made no new connection after Dispose.
                    Assert.Null(reconnecting.Connection);
                });
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// The extra parameters of a request's documents, asked for by the page with the ADD
        /// behind the service: the dialog's values are stored with the document and reach its
        /// metadata in the ADD.
        /// </summary>
        [Fact]
        public void ExtraParameters_FromThePage_AreStoredAndReachTheDocumentInTheADD()
        {
            using (var store = new StorageTestStore())
            {
                // The ADD's SACI endpoint runs in this process on its own port, and its storage
                // goes under the store's folder.
                const string saci = "http://localhost:18283/saci";
                using (var add = new AddService.Servidor(saci, System.IO.Path.Combine(store.BasePath, "add"), AddService.Program.k_Version, 1))
                {
                    add.Start();
                    // The orchestrator and the service find the ADD through this static, which the
                    // finally block sets back to null for other tests.
                    ServiceLocator.ADDService = new ADDManager(saci);
                    var company = StorageTestStore.Company("EXT010101AAA");
                    // The company is created in the ADD first so its DSLID is set before the
                    // company row is saved.
                    company.DSLID = Task.Run(() => ServiceLocator.ADDService.CreateCompanyInADD(company)).Result.addCompanyID;
                    store.Storage.GuardarEmpresaAsync(company).Wait();
                    var host = new XmlServiceHost(store.BasePath, 18284);
                    // Starting and stopping from the thread pool keeps the host's awaits off any
                    // context of the test thread; GetResult throws the host's own exception rather
                    // than an AggregateException.
                    Task.Run(host.StartAsync).GetAwaiter().GetResult();
                    try
                    {
                        var doc = Task.Run(() => AddSendingTests.Descargado(store, company, "F-1")).Result;
                        // The document must already be in the ADD, since the extra parameters are
                        // then written to its metadata there.
                        Task.Run(() => ((Orchestrator)ServiceLocator.Orchestrator).SendDocumentsToADD()).Wait();
                        // The request that holds the downloaded document; its Id is what the page
                        // sends as documentType.
                        var request = Task.Run(() => store.Query.ObtenerSolicitudPorGuidAsync(company.RFC, company.CompanyGuid, doc.DownloadGuid)).Result;
                        var rest = new storageRestServices(company.DSLID.ToString(), saci + "/storageRestServices");
                        Capture(() =>
                        {
                            using (var connection = new HubConnection(host.Url))
                            {
                                var form = PageHost();
                                var handle = form.Handle;
                                form._clientCompanyProxyRequest = new CompanyServiceProxy(form, connection, connection.CreateHubProxy("HubCompanyService"));
                                form._clientDownloadProxyRequest = new DownloadServiceProxy(form, connection, connection.CreateHubProxy("HubDownloadService"));
                                form._clientADDProxyRequest = new ADDServiceProxy(form, connection, connection.CreateHubProxy("HubADDService"));
                                connection.Start().Wait(10000);
                                form.guidCompany = company.CompanyGuid;
                                form.CurrentCompany = new CurrentCompany(new SelectedCompany { HasCompany = true, CompanyData = company });
                                // The user fills the dialog once it is shown and accepts it.
                                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                                timer.Tick += (s, e) =>
                                {
                                    // Only a visible dialog is filled; the timer stops at the
                                    // first one, so the values are entered and accepted once.
                                    var dialog = Application.OpenForms.OfType<frmExtraParameter>().FirstOrDefault(f => f.Visible);
                                    if (dialog == null) return;
                                    timer.Stop();
                                    // Values go to the dialog's text and combo boxes in the order
                                    // the Controls collection holds them: the first gets "F-2",
                                    // which the assertions read back as the reference, then notes,
                                    // process and responsible.
                                    var boxes = dialog.Controls.OfType<Control>().Where(c => c is TextBox || c is ComboBox).ToArray();
                                    for (int i = 0; i < boxes.Length; i++)
                                        boxes[i].Text = new[] { "F-2", "corregido", "Compras", "Luis" }[i];
                                    dialog.AcceptButton.PerformClick();
                                };
                                timer.Start();
                                Post(form, "WebViewMessage", new { providerType = "ExtraParameterHandler", documentType = request.Id.ToString() });
                                // Waits until the ADD's reference has changed from the stored
                                // "F-1" to "F-2", the last step of the handler.
                                Pump(() => rest.GetDocumentGUID(doc.Uuid.ToString()).Docs.Single().referenceapp == "F-2");
                                form.Dispose();
                            }
                        });
                        var enAdd = rest.GetDocumentGUID(doc.Uuid.ToString()).Docs.Single();
                        Assert.Equal(new[] { "F-2", "corregido", "Compras", "Luis" }, new[] { enAdd.referenceapp, enAdd.notesapp, enAdd.processapp, enAdd.userresponsibleapp });
                        var stored = Task.Run(() => store.Query.ObtenerDocumentosPorSolicitudAsync(company.RFC, company.CompanyGuid, doc.DownloadGuid)).Result.Single();
                        // The same four values must also be in the local store, under Referencia,
                        // Observaciones, Proceso and Responsable.
                        Assert.Equal(new[] { "F-2", "corregido", "Compras", "Luis" }, new[] { stored.Referencia, stored.Observaciones, stored.Proceso, stored.Responsable });
                    }
                    finally
                    {
                        Task.Run(host.StopAsync).GetAwaiter().GetResult();
                        ServiceLocator.ADDService = null;
                    }
                }
            }
        }
    }
}
