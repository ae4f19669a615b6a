/*
 * Runs a full SAT web-service download against a local SatWebService stub, which Iniciar starts
 * over a test CFDI folder, using a test FIEL. DescargarAsync stores the company and its FIEL and
 * builds the orchestrator from the configured parameters. It then starts the worker, queues a
 * March request, polls until the request settles and stops the worker. The tests then check the
 * stored request, packages and documents, and the stub's recorded Solicitudes.
 * PaqueteEmitidosAsync leaves the worker stopped and returns the service built by
 * CrearServicioWsSat for one issued package, so a test can drive that package's CFDI download
 * itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Infrastructure;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Application.Services.Downloads;
using IxreNex.XmlDownload.Services;
using SatWebService;
using SyvaTec.Utils;
using Xunit;
using static IxreNex.Tests.SatWebServiceTests;

namespace IxreNex.Tests
{
    /// <summary>
    /// The SAT web-service channel run by the engine: a request queued through the orchestrator
    /// (created as the service creates it, with its parameters from the tests' settings) for a
    /// company whose FIEL is stored, against stubs/SatWebService serving the CFDI folder of
    /// SatWebServiceTests.
    /// </summary>
    public class SatChannelTests
    {
        /// <summary>
        /// Used for the company, its stored FIEL and every query of a run.
        /// </summary>
        private const string Rfc = "EPR010101AB1";

        /// <summary>
        /// What a run leaves behind: the last request and packages read by the polling loop, and
        /// the store to query their documents from.
        /// </summary>
        private sealed class Corrida
        {
            public DownloadRequest Request;
            public DownloadReqPackage[] Packages;
            public StorageTestStore Store;
        }

        /// <summary>
        /// keyPath replaces the FIEL's own key, so a test can pair the certificate with a different
        /// key. mientras runs right after queuing and before polling, so a test can act on the
        /// request while its packages are still pending. The year chooses which March the request
        /// covers; the tests use 2024 and 2022.
        /// </summary>
        private static async Task<Corrida> DescargarAsync(StorageTestStore store, TestFiel fiel, string password, int anio, string descargas, string keyPath = null, Func<Orchestrator, DownloadRequest, Task> mientras = null)
        {
            var company = StorageTestStore.Company(Rfc);
            // The first test expects the request to carry a DSLID and each issued document to
            // carry the request's DSLID.
            company.DSLID = Guid.NewGuid();
            await store.Storage.GuardarEmpresaAsync(company);
            await store.Storage.GuardarFielAsync(new FielRow
            {
                CompanyGuid = company.CompanyGuid, RFC = Rfc, CertificateName = "fiel.cer", KeyName = "fiel.key",
                CertificateFullPath = fiel.CerPath, KeyFullPath = keyPath ?? fiel.KeyPath, Password = EncryptAndDecrypt.Encrypt(password)
            });
            // Parameters come from the tests' settings rather than a fresh GlobalParameters, so
            // the worker runs with the configured timings and limits.
            var parameters = CommonUtils.GetConfig<GlobalParameters>();
            // The worker's cycle, short enough that a package left in its buffer runs again while
            // the test waits.
            if (mientras != null)
                parameters.QueueWaitTime = 2000;
            var processManager = new ProcessManager(store.Storage, store.Query);
            var orchestrator = new Orchestrator(processManager, store.Storage, store.Query,
                new CfdiDownloadService(parameters, processManager), new PackageDownloadPipeline(processManager, store.Query),
                new ImpersonationService(), null, parameters);
            // The orchestrator's own factory is assigned explicitly, so packages are downloaded
            // through the SAT web-service channel.
            orchestrator.WsSatServiceFactory = orchestrator.CrearServicioWsSat;
            var running = orchestrator.StartThread(false);

            var queued = await orchestrator.ProcessDownload(new CfdiDownloadParameter
            {
                guidCompany = company.CompanyGuid, Rfc = Rfc, FromDate = new DateTime(anio, 3, 1), ToDate = new DateTime(anio, 3, 31),
                IncludeEmmited = true, IncludeReceived = true, Directory = descargas
            });
            var corrida = new Corrida { Store = store };
            if (mientras != null)
                await mientras(orchestrator, queued.Download);
            // Polls every 100 ms for at most 300 rounds, about 30 seconds. On timeout the last
            // values read are returned, and the test's asserts report the state that was reached.
            for (int i = 0; i < 300; i++)
            {
                await Task.Delay(100);
                corrida.Request = await orchestrator.GetRequestById(Rfc, company.CompanyGuid, queued.Download.Id);
                // Ordering by !EsEmitidos puts the issued package first, because false sorts
                // before true; the tests rely on this when they use Packages[0] and Packages[1].
                corrida.Packages = (await orchestrator.GetDownloadPackages(Rfc, company.CompanyGuid, queued.Download.DownloadGUID)).OrderBy(p => !p.EsEmitidos).ToArray();
                // The worker marks a package's CFDI downloaded just after its last document completes the request.
                if (corrida.Request.EstatusDescarga == "90" || corrida.Request.EstatusDescarga == "200" || (corrida.Request.EstatusDescarga == "3" && corrida.Packages.All(p => p.CFDIDescargada)))
                    break;
            }
            // The worker is stopped before returning. WhenAny with a 15-second delay keeps a
            // worker that does not stop from hanging the test, without failing it.
            await orchestrator.StopProcess();
            await Task.WhenAny(running, Task.Delay(15000));
            return corrida;
        }

        /// <summary>
        /// Blocks on the query and sorts by the UUID's text, so the two issued documents come back
        /// in the fixed order the assertions expect.
        /// </summary>
        private static DownloadReqDocument[] Documentos(Corrida corrida, DownloadReqPackage package) =>
            corrida.Store.Query.ObtenerDocumentosPorPaqueteAsync(Rfc, package.GuidCompany, package.Id).GetAwaiter().GetResult().OrderBy(d => d.Uuid.ToString()).ToArray();

        [Fact]
        public async Task QueuedRequest_IsRequestedVerifiedDownloadedAndItsDocumentsStoredWithTheMetadata()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                string descargas = Path.Combine(store.BasePath, "descargas");
                // With no mientras, the worker keeps the cycle time from the settings.
                var corrida = await DescargarAsync(store, fiel, fiel.Password, 2024, descargas);

                Assert.Equal(((int)EDownloadProgress.COMPLETADO).ToString(), corrida.Request.EstatusDescarga);
                // The request's totals follow its packages: 2 issued and 1 received, all downloaded.
                Assert.Equal(new[] { 3, 2, 1 }, new[] { corrida.Request.TotalDocumentos, corrida.Request.TotalEmitidos, corrida.Request.TotalRecibidos });
                // Each direction's progress is tracked separately, and both must reach COMPLETADO.
                Assert.Equal(new[] { EDownloadProgress.COMPLETADO, EDownloadProgress.COMPLETADO }, new[] { corrida.Request.ProgressEmitidos, corrida.Request.ProgressRecibidos });
                // Metadata and CFDI, issued and received: four requests, each verified and its package downloaded.
                Assert.Equal(4, sat.Solicitudes.Count);
                // Two of the four recorded requests are metadata, so the other two are CFDI.
                Assert.Equal(2, sat.Solicitudes.Values.Count(s => s.Tipo == "Metadata"));
                Assert.All(corrida.Packages, p => Assert.True(p.MetadataDescargada && p.CFDIDescargada));
                // Each package keeps the SAT id of its metadata request.
                Assert.All(corrida.Packages, p => Assert.False(string.IsNullOrEmpty(p.SATMetadataRequestId)));

                var emitidos = Documentos(corrida, corrida.Packages[0]);
                Assert.Equal(new[] { UuidEmitido1, UuidEmitido2 }, emitidos.Select(d => d.Uuid.ToString().ToUpper()));
                Assert.All(emitidos, d => Assert.Equal(ECFDIDownloadStatus.DESCARGADO, d.EstatusDescarga));
                // Whichever of the metadata and the CFDI is stored first, the document has the request's DSLID
                // (the ADD sends only such documents) and SAT's status (1, current).
                Assert.NotNull(corrida.Request.DSLID);
                Assert.All(emitidos, d => Assert.Equal(corrida.Request.DSLID, d.DSLID));
                Assert.All(emitidos, d => Assert.Equal("1", d.Estatus));
                // The file is named by the lower-case UUID and placed under an Emitidos folder
                // inside the request's Directory.
                Assert.Equal(Path.Combine(descargas, "Emitidos", UuidEmitido1.ToLower() + ".xml"), emitidos[0].DirectorioArchivo);
                // The comprobante as the package holds it, from its opening to its closing tag.
                string xml = File.ReadAllText(Path.Combine(carpeta.Ruta, "emitido1.xml"));
                Assert.Equal(xml.Substring(xml.IndexOf("<cfdi:Comprobante")), File.ReadAllText(emitidos[0].DirectorioArchivo));
                // The receiver's RFC and the emission date, 2024-03-10 10:20:30, must be stored on
                // the document.
                Assert.Equal("CLI020202CD2", emitidos[0].RfcReceptor);
                Assert.Equal(new DateTime(2024, 3, 10, 10, 20, 30), emitidos[0].FechaEmision);

                // The received package holds a single document, written under a Recibidos folder.
                var recibido = Assert.Single(Documentos(corrida, corrida.Packages[1]));
                Assert.Equal(UuidRecibido, recibido.Uuid.ToString().ToUpper());
                Assert.Equal("PRO030303EF3", recibido.RfcEmisor);
                Assert.True(File.Exists(Path.Combine(descargas, "Recibidos", UuidRecibido.ToLower() + ".xml")));
            }
        }

        [Fact]
        public async Task AWrongFielPassword_EndsTheRequestInErrorWithoutReachingSat()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                // Only the password differs from the stored FIEL. The stub records no request, so
                // the failure comes before any call to it.
                var corrida = await DescargarAsync(store, fiel, "otra-contrasena", 2024, Path.Combine(store.BasePath, "descargas"));

                Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), corrida.Request.EstatusDescarga);
                Assert.False(string.IsNullOrEmpty(corrida.Request.Error));
                // No request reaches the stub, so nothing is recorded.
                Assert.Empty(sat.Solicitudes);
            }
        }

        [Fact]
        public async Task AKeyOfAnotherCertificate_IsRefusedBySatAndEndsTheRequestInError()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var otra = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                // Both FIELs are made for the same RFC, so only the key differs from the stored
                // certificate.
                var corrida = await DescargarAsync(store, fiel, fiel.Password, 2024, Path.Combine(store.BasePath, "descargas"), otra.KeyPath);

                // Both requests fail at authentication (the sello does not match the certificate).
                Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), corrida.Request.EstatusDescarga);
                Assert.Equal("Metadata y CFDI fallaron", corrida.Request.Error);
                // Refused authentication leaves Solicitudes empty, so no download request is
                // recorded.
                Assert.Empty(sat.Solicitudes);
            }
        }

        [Fact]
        public async Task ARequestSatFindsNothingFor_IsPolledUpToItsLimitAndEndsInError()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                // The year 2022 is used here in place of the 2024 of the successful run.
                var corrida = await DescargarAsync(store, fiel, fiel.Password, 2022, Path.Combine(store.BasePath, "descargas"));

                // SAT answers "rejected, no data" (5004), which the worker does not take as an answer.
                Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), corrida.Request.EstatusDescarga);
                Assert.Equal("Máximo número de intentos de solicitud sin respuesta alcanzados", corrida.Request.Error);
                // Each of the four requests is recorded once, so reaching the attempt limit adds
                // no entries to the stub's record.
                Assert.Equal(4, sat.Solicitudes.Count);
                // Both packages keep the 5004 code of their metadata request.
                Assert.All(corrida.Packages, p => Assert.Equal(5004, p.SATMetadataCodigoSolicitud));
                Assert.Equal(new[] { EDownloadProgress.ERROR, EDownloadProgress.ERROR }, new[] { corrida.Request.ProgressEmitidos, corrida.Request.ProgressRecibidos });
                Assert.All(corrida.Packages, p => Assert.Empty(Documentos(corrida, p)));
            }
        }
    

        // The CFDI worker's start and the CFDI files it writes (XmlMetadataDownloadService), on the
        // issued package of a request queued for the company (the engine not started), its metadata
        // taken as downloaded and SAT having its CFDI ready at the first verification.
        private static async Task<(IWsSatDownloadService Servicio, DownloadReqPackage Package)> PaqueteEmitidosAsync(StorageTestStore store, TestFiel fiel, ServicioSat sat, string descargas)
        {
            // Unlike DescargarAsync, no FIEL row is stored: the certificate, key and password
            // travel in the parameter. Only issued CFDI are requested, so exactly one issued
            // package is expected.
            var company = StorageTestStore.Company(Rfc);
            await store.Storage.GuardarEmpresaAsync(company);
            var parameters = CommonUtils.GetConfig<GlobalParameters>();
            var processManager = new ProcessManager(store.Storage, store.Query);
            var orchestrator = new Orchestrator(processManager, store.Storage, store.Query,
                new CfdiDownloadService(parameters, processManager), new PackageDownloadPipeline(processManager, store.Query),
                new ImpersonationService(), null, parameters);
            var param = new CfdiDownloadParameter
            {
                guidCompany = company.CompanyGuid, Rfc = Rfc, FromDate = new DateTime(2024, 3, 1), ToDate = new DateTime(2024, 3, 31),
                IncludeEmmited = true, Directory = descargas, PathCert = fiel.CerPath, PathKey = fiel.KeyPath, Password = fiel.Password
            };
            // The worker is never started, so the queued packages stay pending and the test drives
            // one of them itself.
            var queued = await orchestrator.ProcessDownload(param);
            // The package is changed only in memory: it is marked as having its metadata and given
            // a random metadata request id.
            var package = (await orchestrator.GetDownloadPackages(Rfc, company.CompanyGuid, queued.Download.DownloadGUID)).Single(p => p.EsEmitidos);
            package.MetadataDescargada = true;
            package.SATMetadataRequestId = Guid.NewGuid().ToString();
            sat.VerificacionesEnProceso = 0;
            // The package is returned along with the service, so a test can set more of its fields
            // before ProcessDownload.
            return (orchestrator.CrearServicioWsSat(queued.Download, package, param), package);
        }

        [Fact]
        public async Task APackageWhoseMetadataRequestSatAnsweredExisting_StillHasItsCfdiDownloaded()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                string descargas = Path.Combine(store.BasePath, "descargas");
                var (servicio, package) = await PaqueteEmitidosAsync(store, fiel, sat, descargas);
                // SAT answered the package's metadata request as one it already had (5005).
                package.SATMetadataCodigoSolicitud = 5005;

                // Success, and the first issued file on disk, show that a 5005 answer on the
                // metadata request does not stop the CFDI download.
                Assert.True((await servicio.ProcessDownload()).Success);
                Assert.True(File.Exists(Path.Combine(descargas, "Emitidos", UuidEmitido1.ToLower() + ".xml")));
            }
        }

        [Fact]
        public async Task ACfdiFileThatCannotBeWritten_StoresNoDocumentForIt()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                string descargas = Path.Combine(store.BasePath, "descargas");
                var (servicio, package) = await PaqueteEmitidosAsync(store, fiel, sat, descargas);
                // The folder is created first, so the file can be opened and held before the
                // service writes to it.
                Directory.CreateDirectory(Path.Combine(descargas, "Emitidos"));
                // The first issued CFDI's file is held open by another program while the package downloads.
                using (new FileStream(Path.Combine(descargas, "Emitidos", UuidEmitido1.ToLower() + ".xml"), FileMode.Create, FileAccess.Write, FileShare.None))
                    await servicio.ProcessDownload();

                // Only the second issued CFDI gets a document row; the one whose file could not be
                // written gets none.
                var documentos = await store.Query.ObtenerDocumentosPorPaqueteAsync(Rfc, package.GuidCompany, package.Id);
                Assert.Equal(new[] { UuidEmitido2 }, documentos.Select(d => d.Uuid.ToString().ToUpper()));
            }
        }

        [Fact]
        public async Task ARequestCancelledAsItIsQueued_StoresAndDownloadsNothing()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            using (var store = new StorageTestStore())
            {
                string descargas = Path.Combine(store.BasePath, "descargas");
                // Cancelled as the desktop's list cancels it, right after it is queued, while its
                // packages wait in the worker's buffer and SAT prepares them.
                var corrida = await DescargarAsync(store, fiel, fiel.Password, 2024, descargas, mientras: async (orchestrator, request) =>
                {
                    // Cancels by RFC, company and id, rather than through CancelRequest with the
                    // request object as OrchestratorTests does.
                    await orchestrator.CancelDownloadRequest(Rfc, request.GuidCompany, request.Id);
                    // Waiting six seconds, three of the 2000 ms cycles set in DescargarAsync, lets
                    // the worker reach the cancelled packages in its buffer before polling begins.
                    await Task.Delay(6000);
                });

                Assert.Equal(((int)EDownloadProgress.CANCELADO).ToString(), corrida.Request.EstatusDescarga);
                Assert.All(corrida.Packages, p => Assert.Empty(Documentos(corrida, p)));
                // Not even the download folder is created.
                Assert.False(Directory.Exists(descargas));
            }
        }
    }
}
