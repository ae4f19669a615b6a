using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using IxreNex.Models;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using Microsoft.AspNet.SignalR.Client;
using SatPortal;
using SyvaTec.Utils;
using Xunit;
using Carpeta = IxreNex.Tests.SatPortalScrapingTests.CarpetaPortal;

namespace IxreNex.Tests
{
    /// <summary>
    /// The engine's scraping channel as the service starts it (SAT web services off, scraping
    /// worker on): a request queued through HubDownloadService goes to the portal stand-in with
    /// the company's FIEL, its metadata rows land in the store and each CFDI in the request's folder.
    /// </summary>
    public class SatPortalChannelTests
    {
        private const int Port = 18240;
        /// <summary>
        /// The portal listens here. Every Url or Scrap setting the service reads is pointed at this
        /// port, so the service never reaches the portal address in the tests' settings.
        /// </summary>
        private const int PuertoPortal = 18241;
        private static readonly string Rfc = SatPortalScrapingTests.Rfc;
        private static readonly DateTime Dia = SatPortalScrapingTests.DiaLleno;

        [Fact]
        public async Task Service_ScrapesARangeOverThePortalsCapIntoTheStoreAndTheCompanysFolder_AlsoAfterAStop()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new Carpeta())
            {
                // Stopped after 45 files and started again on the same store: the package goes on.
                var (request, store) = await Descargar(fiel, fiel.Password, carpeta.Ruta, true, 45);
                using (store)
                {
                    Assert.Equal(((int)EDownloadProgress.COMPLETADO).ToString(), request.EstatusDescarga);
                    var documentos = (await store.Query.ObtenerDocumentosPorSolicitudAsync(Rfc, request.GuidCompany, request.DownloadGUID)).ToList();
                    Assert.Equal(carpeta.Emitidos.OrderBy(u => u), documentos.Where(d => d.EsEmitidos).Select(d => d.Uuid.ToString().ToUpperInvariant()).OrderBy(u => u));
                    Assert.Equal(carpeta.Recibido, documentos.Single(d => d.EsRecibidos).Uuid.ToString().ToUpperInvariant());
                    Assert.All(documentos, d => Assert.Equal(ECFDIDownloadStatus.DESCARGADO, d.EstatusDescarga));
                    // Each download counts once in the day's scraping requests, also two at a time.
                    Assert.Equal(documentos.Count, (await store.Query.ObtenerUltimoScrappRequestAsync(request.GuidCompany)).TotalSolicitudes);
                    // Exactly 504 files (501 on the full day plus 3 on the next) shows the stop
                    // and restart neither lost nor duplicated any file.
                    Assert.Equal(504, Directory.GetFiles(Path.Combine(request.Directorio, "Emitidos")).Length);
                    // The received file is named by its UUID in lower case, while Recibido holds
                    // it in upper case.
                    Assert.Equal(File.ReadAllText(Path.Combine(carpeta.Ruta, "recibido.xml")),
                        File.ReadAllText(Path.Combine(request.Directorio, "Recibidos", carpeta.Recibido.ToLowerInvariant() + ".xml")));
                }
            }
        }

        [Fact]
        public async Task Service_AWrongFielPassword_EndsTheRequestInErrorWithThePortalsMessage()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new Carpeta())
            {
                var (request, store) = await Descargar(fiel, "otra-contrasena", carpeta.Ruta, true);
                using (store)
                {
                    Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), request.EstatusDescarga);
                    // The portal's message is followed by a retry counter, so only the start of
                    // the text is fixed.
                    Assert.StartsWith("La contraseña de la clave privada es incorrecta. Reintento #", request.Error);
                    Assert.Empty(await store.Query.ObtenerDocumentosPorSolicitudAsync(Rfc, request.GuidCompany, request.DownloadGUID));
                }
            }
        }

        [Fact]
        public async Task Service_WithThePortalDown_EndsTheRequestInError()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            {
                // Without a portal nothing listens on PuertoPortal, and no folder is needed.
                var (request, store) = await Descargar(fiel, fiel.Password, null, false);
                using (store)
                {
                    Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), request.EstatusDescarga);
                    Assert.Equal("Error en la carga del sitio del SAT.", request.Error);
                }
            }
        }

        /// <summary>
        /// Runs the service (IxreNex.XMLService.exe, its own process) on a store with the company
        /// and its FIEL, with the tests' settings but its own ports, the SAT web services off and
        /// the scraping worker on; queues 4-5 March (issued and received) through its hub and waits for the
        /// request to end; then stops the service with SIGTERM. With interrumpirTras, the service is
        /// stopped once that many issued CFDI are in the folder, and started again.
        /// </summary>
        private static async Task<(Models.Storage.Descargas.DownloadRequest, StorageTestStore)> Descargar(TestFiel fiel, string password, string carpetaPortal, bool conPortal, int interrumpirTras = 0)
        {
            var store = new StorageTestStore();
            var company = StorageTestStore.Company(Rfc);
            await store.Storage.GuardarEmpresaAsync(company);
            // The password is stored encrypted, the same way for a right or a wrong one, and the
            // service reads it back from this row.
            await store.Storage.GuardarFielAsync(new FielRow
            {
                CompanyGuid = company.CompanyGuid, RFC = Rfc,
                CertificateName = Path.GetFileName(fiel.CerPath), CertificateFullPath = fiel.CerPath,
                KeyName = Path.GetFileName(fiel.KeyPath), KeyFullPath = fiel.KeyPath,
                Password = EncryptAndDecrypt.Encrypt(password)
            });

            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string configuracion = Path.Combine(bin, "IxreNex.XMLService.exe.config");
            // Kept so the finally block can write the service's own settings back.
            string original = File.ReadAllText(configuracion);
            // The service's settings are built from this test assembly's config, not from the file
            // next to the service.
            var xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            var ajustes = xml.Root.Element("appSettings");
            ajustes.Elements("add").Where(e => (string)e.Attribute("key") == "SaciEndpoint").Remove();
            // Only the authority (host and port) is swapped, so paths survive; for example
            // "host:443/login" becomes "localhost:18241/login".
            foreach (var add in ajustes.Elements("add").Where(e => ((string)e.Attribute("key")).Contains("Url") || ((string)e.Attribute("key")).Contains("Scrap")))
                add.SetAttributeValue("value", ((string)add.Attribute("value")).Replace(new Uri(ConfigurationManager.AppSettings["SatPlaywrightConf.UrlBase"]).Authority, "localhost:" + PuertoPortal));
            foreach (var (clave, valor) in new[] { ("DbLocation", store.BasePath), ("SignalRPort", Port.ToString()), ("WsSatEnabled", "false"), ("GlobalParameters.ScrapingCaptureResponse", "true") })
            {
                // Removing before adding leaves each key exactly once, whether or not the tests'
                // settings already had it.
                ajustes.Elements("add").Where(e => (string)e.Attribute("key") == clave).Remove();
                ajustes.Add(new XElement("add", new XAttribute("key", clave), new XAttribute("value", valor)));
            }
            xml.Save(configuracion);

            var portal = conPortal ? new PortalSat($"http://localhost:{PuertoPortal}/", carpetaPortal) : null;
            portal?.Start();
            var inicio = new ProcessStartInfo("mono", "IxreNex.XMLService.exe") { WorkingDirectory = bin, UseShellExecute = false, RedirectStandardOutput = true };
            inicio.EnvironmentVariables["MONO_IOMAP"] = "all";
            var salida = new StringBuilder();
            Process Iniciar()
            {
                var proceso = Process.Start(inicio);
                // Output events arrive on other threads, hence the lock. Reading asynchronously
                // keeps the pipe from filling up and stalling the service.
                proceso.OutputDataReceived += (s, e) => { lock (salida) salida.AppendLine(e.Data); };
                proceso.BeginOutputReadLine();
                return proceso;
            }
            void Detener(Process proceso)
            {
                // SIGTERM lets the service shut down by itself, which the restart case relies on.
                // It is killed only if it is still running after 30 s.
                Process.Start("kill", "-TERM " + proceso.Id).WaitForExit();
                if (!proceso.WaitForExit(30000))
                    proceso.Kill();
            }
            var servicio = Iniciar();
            try
            {
                var connection = new HubConnection($"http://localhost:{Port}/");
                var hub = connection.CreateHubProxy("HubDownloadService");
                // Start fails until the service listens. It retries up to 60 times, 500 ms apart
                // (about 30 s), each time on a fresh connection and proxy. Once i reaches 60 the
                // filter no longer matches and the failure propagates.
                for (int i = 0; connection.State != ConnectionState.Connected; i++)
                {
                    try { await connection.Start(); }
                    catch (Exception) when (i < 60) { await Task.Delay(500); connection = new HubConnection($"http://localhost:{Port}/"); hub = connection.CreateHubProxy("HubDownloadService"); }
                }
                using (connection)
                {
                    // Two days, both directions, with the files written under the store's folder.
                    await hub.Invoke("ProcessDownload", new CfdiDownloadParameter
                    {
                        guidCompany = company.CompanyGuid,
                        Rfc = Rfc,
                        FromDate = Dia,
                        ToDate = Dia.AddDays(1),
                        IncludeEmmited = true,
                        IncludeReceived = true,
                        Directory = Path.Combine(store.BasePath, "descargas")
                    });
                }

                string emitidos = Path.Combine(store.BasePath, "descargas", "Emitidos");
                // Waits up to 1800 × 100 ms = 3 minutes for interrumpirTras issued files. The
                // service is stopped and started again even if that count is never reached.
                for (int i = 0; interrumpirTras > 0 && i < 1800 && !(Directory.Exists(emitidos) && Directory.GetFiles(emitidos).Length >= interrumpirTras); i++)
                    await Task.Delay(100);
                if (interrumpirTras > 0)
                {
                    Detener(servicio);
                    servicio = Iniciar();
                }

                Models.Storage.Descargas.DownloadRequest request = null;
                // Polls for up to 3 minutes until the status is "3" or "90". On timeout the
                // request returned may be null or still unfinished.
                for (int i = 0; i < 1800 && !new[] { "3", "90" }.Contains(request?.EstatusDescarga); i++)
                {
                    await Task.Delay(100);
                    request = (await store.Query.ObtenerSolicitudesPorEmpresaAsync(Rfc, company.CompanyGuid)).SingleOrDefault();
                }
                return (request, store);
            }
            finally
            {
                Detener(servicio);
                // Put back right after the stop, so later tests start the service with its
                // original settings.
                File.WriteAllText(configuracion, original);
                portal?.Dispose();
                // The service's whole output goes to the test log, for a failing run.
                Console.WriteLine(salida);
            }
        }
    }
}
