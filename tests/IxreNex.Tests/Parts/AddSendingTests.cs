using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Infrastructure;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload;
using IxreNex.XMLService;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The service (store, orchestrator, hubs) with the ADD behind stubs/AddService on ports of its
    /// own: the ADD companies through HubADDService, the orchestrator's sending of stored documents
    /// to the ADD and a company's ADD schema through HubCompanyService.
    /// </summary>
    public class AddSendingTests
    {
        /// <summary>
        /// A minimal CFDI that holds only the stamp's UUID, written in the Guid's default
        /// lower-case form.
        /// </summary>
        private static string Cfdi(string carpeta, Guid uuid)
        {
            string ruta = Path.Combine(carpeta, uuid + ".xml");
            File.WriteAllText(ruta, "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\">" +
                "<cfdi:Complemento><tfd:TimbreFiscalDigital UUID=\"" + uuid + "\"/></cfdi:Complemento></cfdi:Comprobante>");
            return ruta;
        }

        /// <summary>A downloaded document of the company, its file in the store's folder.</summary>
        internal static async Task<DownloadReqDocument> Descargado(StorageTestStore store, CompaniesData company, string referencia)
        {
            // The request is created with its packages. Only the issued package is used, and the
            // third element is discarded.
            var (request, issued, _) = await store.Storage.CrearSolicitudConPaquetesAsync(new DownloadRequest
            {
                Rfc = company.RFC, GuidCompany = company.CompanyGuid, DSLID = company.DSLID,
                FechaInicial = new DateTime(2024, 1, 1), FechaFinal = new DateTime(2024, 1, 31),
                IncluyeEmitidos = true, Directorio = store.BasePath
            });
            var uuid = Guid.NewGuid();
            // A single issued document, already DESCARGADO, with the metadata the sending to the
            // ADD is expected to carry.
            await store.Storage.InsertarDocumentosEnBatchesAsync(company.RFC, company.CompanyGuid, request.DownloadGUID, new[]
            {
                new DownloadReqDocument
                {
                    Uuid = uuid, DownloadGuid = request.DownloadGUID, PackageId = issued.Id, GuidCompany = company.CompanyGuid,
                    DSLID = company.DSLID, RfcEmisor = company.RFC, RfcReceptor = "XAXX010101000", FechaEmision = new DateTime(2024, 1, 10),
                    EstatusDescarga = ECFDIDownloadStatus.DESCARGADO, DirectorioArchivo = Cfdi(store.BasePath, uuid), EsEmitidos = true,
                    Referencia = referencia, Responsable = "Ana", Proceso = "Ventas", Observaciones = "enviado por el orquestador"
                }
            });
            // Single holds because the request was just created and has only this one document.
            return (await store.Query.ObtenerDocumentosPorSolicitudAsync(company.RFC, company.CompanyGuid, request.DownloadGUID)).Single();
        }

        private static async Task<DownloadReqDocument> Leer(StorageTestStore store, CompaniesData company, DownloadReqDocument doc)
            => (await store.Query.ObtenerDocumentosPorSolicitudAsync(company.RFC, company.CompanyGuid, doc.DownloadGuid)).Single();

        [Fact]
        public async Task HubADD_ListsMigratesAndCreatesCompanies_AndTheOrchestratorSendsTheStoredDocuments()
        {
            using var store = new StorageTestStore();
            // Ports 18220 to 18226 are each used by one test only: the SACI stub on one and the
            // service host on the next.
            const string saci = "http://localhost:18220/saci";
            using var add = new AddService.Servidor(saci, Path.Combine(store.BasePath, "add"), AddService.Program.k_Version, 1);
            add.Start();
            // The company is created in the ADD before the service starts, so it exists only there
            // until the migration on connect copies it.
            var enAdd = await new ADDManager(saci).CreateCompanyInADD(new CompaniesData { RFC = "ADD010101AAA", Nombre = "EMPRESA EN ADD" });
            // ServiceLocator is static. The finally block sets it back to null so later tests do
            // not get this test's manager.
            ServiceLocator.ADDService = new ADDManager(saci);
            var host = new XmlServiceHost(store.BasePath, 18221);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection("http://localhost:18221/");
                var hub = connection.CreateHubProxy("HubADDService");
                var descargas = connection.CreateHubProxy("HubDownloadService");
                await connection.Start();

                // On connecting, the ADD's company missing here is created here (the migration).
                CompaniesData local = null;
                // The migration runs after the connection starts, so this polls up to 100 times,
                // 100 ms apart, for about 10 s.
                for (int i = 0; i < 100 && local == null; i++, await Task.Delay(100))
                    local = await store.Query.ObtenerEmpresaPorDSLIDAsync(enAdd.addCompanyID.Value);
                Assert.Equal("ADD010101AAA", local?.RFC);

                var creada = await hub.Invoke<JObject>("CreateCompanyInADD", StorageTestStore.Company("NVA020202BBB", "EMPRESA NUEVA"));
                var empresas = await hub.Invoke<JArray>("GetCompanies");
                Assert.Equal(new[] { "ADD010101AAA", "NVA020202BBB" }, empresas.Select(e => (string)e["RFC"]).OrderBy(r => r));
                Assert.Contains(empresas, e => (string)e["Id"] == (string)creada["addCompanyID"]);

                var doc = await Descargado(store, local, "F-100");
                var envio = await ((Orchestrator)ServiceLocator.Orchestrator).SendDocumentsToADD();
                Assert.True(envio.Success, envio.Message);

                var enviado = new storageRestServices(local.DSLID.ToString(), saci + "/storageRestServices").GetDocumentGUID(doc.Uuid.ToString()).Docs.Single();
                Assert.Equal(new[] { "F-100", "Ana", "Ventas", "enviado por el orquestador" },
                    new[] { enviado.referenceapp, enviado.userresponsibleapp, enviado.processapp, enviado.notesapp });
                Assert.True((await Leer(store, local, doc)).ADD);
                // Once sent, no document is left waiting for the ADD.
                Assert.Empty(await store.Storage.ObtenerDocumentosParaEnvioADDAsync());
                // The document sent stays counted as downloaded in its package (the list's "1 / 1").
                Assert.Equal(1, (await store.Query.ObtenerPaquetePorIdAsync(local.RFC, local.CompanyGuid, doc.PackageId)).DocumentosCompletados);

                // The metadata changed from the desktop reaches the document in the ADD.
                await descargas.Invoke("ModificaMetadataMasivo", local.DSLID, new[] { doc.Uuid },
                    new DownloadReqDocument { Referencia = "F-101", Responsable = "Luis", Proceso = "Compras", Observaciones = "corregido" });
                // The change is not assumed to be in the ADD when Invoke returns, so this polls up
                // to 50 times, 100 ms apart.
                for (int i = 0; i < 50 && enviado.userresponsibleapp != "Luis"; i++, await Task.Delay(100))
                    enviado = new storageRestServices(local.DSLID.ToString(), saci + "/storageRestServices").GetDocumentGUID(doc.Uuid.ToString()).Docs.Single();
                Assert.Equal(new[] { "F-101", "corregido" }, new[] { enviado.referenceapp, enviado.notesapp });
                Assert.Equal(new[] { "Luis" }, await descargas.Invoke<string[]>("GetListResp", local.DSLID));
            }
            finally
            {
                await host.StopAsync();
                ServiceLocator.ADDService = null;
            }
        }

        [Fact]
        public async Task SaciStopped_AvailabilityIsFalse_AndTheDocumentsWaitForTheNextSending()
        {
            using var store = new StorageTestStore();
            const string saci = "http://localhost:18222/saci";
            // The same data folder is given to the service started again below, so the company
            // created here still exists after the restart.
            var datos = Path.Combine(store.BasePath, "add");
            // Not in a using, because the test disposes this service halfway and replaces it. The
            // finally block disposes whichever one is current.
            var add = new AddService.Servidor(saci, datos, AddService.Program.k_Version, 1);
            add.Start();
            ServiceLocator.ADDService = new ADDManager(saci);
            var company = StorageTestStore.Company("SND010101AAA");
            company.DSLID = (await ServiceLocator.ADDService.CreateCompanyInADD(company)).addCompanyID;
            await store.Storage.GuardarEmpresaAsync(company);
            var host = new XmlServiceHost(store.BasePath, 18223);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection("http://localhost:18223/");
                var hub = connection.CreateHubProxy("HubADDService");
                await connection.Start();
                var orchestrator = (Orchestrator)ServiceLocator.Orchestrator;
                await orchestrator.SendDocumentsToADD();
                add.Dispose();

                Assert.False((bool)(await hub.Invoke<JObject>("GetSaciAvailabilityAsync"))["IsActive"]);
                var doc = await Descargado(store, company, "F-200");
                await orchestrator.SendDocumentsToADD();
                // With SACI stopped, the document is not marked as sent and stays the only one
                // waiting for the next sending.
                Assert.False((await Leer(store, company, doc)).ADD);
                Assert.Equal(new[] { doc.Id }, (await store.Storage.ObtenerDocumentosParaEnvioADDAsync()).Select(d => d.Id));

                // SACI back (its sessions gone with the restart): the next sending delivers it.
                add = new AddService.Servidor(saci, datos, AddService.Program.k_Version, 1);
                add.Start();
                await orchestrator.SendDocumentsToADD();
                Assert.True((await Leer(store, company, doc)).ADD);
                Assert.True(new storageRestServices(company.DSLID.ToString(), saci + "/storageRestServices").GetDocumentGUID(doc.Uuid.ToString()).IsOk);
            }
            finally
            {
                await host.StopAsync();
                add.Dispose();
                ServiceLocator.ADDService = null;
            }
        }

        [Fact]
        public async Task ADocumentTheADDRefuses_IsSentAgainByTheNextSending()
        {
            using var store = new StorageTestStore();
            const string saci = "http://localhost:18224/saci";
            using var add = new AddService.Servidor(saci, Path.Combine(store.BasePath, "add"), AddService.Program.k_Version, 1);
            add.Start();
            var manager = new ADDManager(saci);
            var company = StorageTestStore.Company("RTR010101AAA");
            company.DSLID = (await manager.CreateCompanyInADD(company)).addCompanyID;
            await store.Storage.GuardarEmpresaAsync(company);
            var doc = await Descargado(store, company, "F-300");
            var cfdi = File.ReadAllText(doc.DirectorioArchivo);
            // With no stamp in the file the ADD refuses the document. The original text is kept so
            // it can be restored below.
            File.WriteAllText(doc.DirectorioArchivo, "<sin timbre/>");
            var parameters = new Models.Connect.GlobalParameters();
            var processManager = new XmlDownload.Services.ProcessManager(store.Storage, store.Query);
            // Built here with the manager passed in directly, with no service host and no
            // ServiceLocator.
            var orchestrator = new Orchestrator(processManager, store.Storage, store.Query,
                new XmlDownload.Application.Services.Downloads.CfdiDownloadService(parameters, processManager),
                new XmlDownload.Services.PackageDownloadPipeline(processManager, store.Query),
                new ImpersonationService(), manager, parameters);
            // The loop runs until StopProcess. The finally block waits at most 15 s for it, so the
            // test cannot hang on it.
            var running = orchestrator.StartThread(true);
            try
            {
                await orchestrator.SendDocumentsToADD();
                Assert.False((await Leer(store, company, doc)).ADD);

                File.WriteAllText(doc.DirectorioArchivo, cfdi);
                await orchestrator.SendDocumentsToADD();
                Assert.True((await Leer(store, company, doc)).ADD);
            }
            finally
            {
                await orchestrator.StopProcess();
                await Task.WhenAny(running, Task.Delay(15000));
            }
        }

        [Fact]
        public async Task HubCompany_UpdatesTheADDSchemaOfACompanyBehindTheService()
        {
            using var store = new StorageTestStore();
            const string saci = "http://localhost:18225/saci";
            var datos = Path.Combine(store.BasePath, "add");
            var company = StorageTestStore.Company("ESQ010101AAA");
            // The company is created under schema 1, then this service stops. The one below, on
            // the same address and folder, runs schema 2.
            using (var add = new AddService.Servidor(saci, datos, AddService.Program.k_Version, 1))
            {
                add.Start();
                company.DSLID = (await new ADDManager(saci).CreateCompanyInADD(company)).addCompanyID;
            }
            await store.Storage.GuardarEmpresaAsync(company);
            using var nuevo = new AddService.Servidor(saci, datos, AddService.Program.k_Version, 2);
            nuevo.Start();
            ServiceLocator.ADDService = new ADDManager(saci);
            var host = new XmlServiceHost(store.BasePath, 18226);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection("http://localhost:18226/");
                var hub = connection.CreateHubProxy("HubCompanyService");
                await connection.Start();
                var rest = new storageRestServices(saci + "/storageRestServices");
                // Under the new service the company's schema is at first not valid.
                Assert.False((await rest.Validaesquema(company.DSLID.ToString(), g => { })).value.isvalid);

                await hub.Invoke("ValidateAndUpdateSchemas", company.CompanyGuid);

                Assert.True((await rest.Validaesquema(company.DSLID.ToString(), g => { })).value.isvalid);
                // The company's stored schema version follows the service's version once the
                // update runs.
                Assert.Equal(AddService.Program.k_Version, (await store.Query.ObtenerEmpresaPorGuidAsync(company.CompanyGuid)).AddSchemaVersion);
            }
            finally
            {
                await host.StopAsync();
                ServiceLocator.ADDService = null;
            }
        }
    }
}
