/*
 * Checks the service's SignalR hubs end to end: each test starts an XmlServiceHost over a
 * StorageTestStore folder on its own port, connects with a HubConnection and proxy, invokes hub
 * methods and asserts on their answers and pushed events. The download test waits on
 * TaskCompletionSource objects completed by client handlers. The company test checks creation,
 * FIEL storage, listing, uniqueness, status HTML, updates and an unknown GUID. The ADD test also
 * runs an AddService.Servidor and puts an ADDManager in the static ServiceLocator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XMLService;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The service's host (store, orchestrator, hubs on the SignalR stand-in) on a temporary
    /// folder and its own port, reached with the real SignalR client.
    /// </summary>
    public class XmlServiceHubTests
    {
        /// <summary>
        /// Matches the 18101 port given to the host in the first test; the other tests use 18102
        /// and 18104, so each host listens on a port of its own.
        /// </summary>
        private const string Url = "http://localhost:18101/";

        [Fact]
        public async Task HubDownload_QueuesARequestPushesItsRowAndListsIt()
        {
            // Disposed at the end of the method, after the finally block has already stopped the
            // host.
            using var store = new StorageTestStore();
            var company = StorageTestStore.Company("CCC010101CCC");
            // Saved before the host starts, so the store already holds the company when the hub
            // receives the download request for it.
            await store.Storage.GuardarEmpresaAsync(company);
            var host = new XmlServiceHost(store.BasePath, 18101);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection(Url);
                var hub = connection.CreateHubProxy("HubDownloadService");
                // Each handler completes its source with TrySetResult, so a later push does not
                // throw; only the first value is kept.
                var row = new TaskCompletionSource<TableRowData>();
                var lists = new TaskCompletionSource<JArray>();
                hub.On<TableRowData>("EvUpdateDownloadRecord", r => row.TrySetResult(r));
                // Only the first array, the requests, is kept; the second array is ignored.
                hub.On<JArray, JArray>("ReceiveCompanyRequests", (requests, packages) => lists.TrySetResult(requests));
                await connection.Start();

                await hub.Invoke("ProcessDownload", new CfdiDownloadParameter
                {
                    guidCompany = company.CompanyGuid,
                    Rfc = company.RFC,
                    FromDate = new DateTime(2024, 2, 1),
                    ToDate = new DateTime(2024, 2, 29),
                    IncludeEmmited = true,
                    Directory = "descargas"
                });

                // WhenAny returns whichever task finishes first; if the 10-second delay wins,
                // Assert.Same fails rather than letting the test hang.
                Assert.Same(row.Task, await Task.WhenAny(row.Task, Task.Delay(10000)));
                // February 1 to February 29, 2024 (a leap year) is expected in day/month/year
                // form, joined by " - ".
                Assert.Equal("01/02/2024 - 29/02/2024", row.Task.Result.Rangos_de_fecha);
                Assert.Same(lists.Task, await Task.WhenAny(lists.Task, Task.Delay(10000)));
                // Exactly one request is expected in the pushed list for this company.
                Assert.Single(lists.Task.Result);

                // Reads the request back through a hub call, which also checks the stored start
                // date.
                var requests = await hub.Invoke<List<DownloadRequest>>("GetAllRequestByCompany", company.RFC, company.CompanyGuid);
                Assert.Equal(new DateTime(2024, 2, 1), Assert.Single(requests).FechaInicial);
            }
            finally
            {
                // In finally, so the host stops and frees its port even when an assertion fails.
                await host.StopAsync();
            }
        }

        [Fact]
        public async Task HubCompany_CreatesACompanyWithItsFielListsItAndAnswersTheDefaultForAnUnknownOne()
        {
            using var store = new StorageTestStore();
            var host = new XmlServiceHost(store.BasePath, 18102);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection("http://localhost:18102/");
                var hub = connection.CreateHubProxy("HubCompanyService");
                await connection.Start();

                var company = StorageTestStore.Company("DDD010101DDD", "Empresa por hub");
                // The returned id must be the GUID string of the company that was sent.
                var id = await hub.Invoke<string>("CreateCompany", company, null, false);
                Assert.Equal(company.CompanyGuid.ToString(), id);
                await hub.Invoke("SaveFiel", new FielRow
                {
                    CompanyGuid = company.CompanyGuid,
                    RFC = company.RFC,
                    CertificateName = "fiel.cer",
                    CertificateFullPath = "/fiel/fiel.cer",
                    KeyName = "fiel.key",
                    KeyFullPath = "/fiel/fiel.key",
                    Password = "cifrada"
                });

                var fiel = await hub.Invoke<FielRow>("GetFiel", company.CompanyGuid);
                Assert.Equal("/fiel/fiel.key", fiel.KeyFullPath);
                // The company list comes back as a JSON string, so it is parsed before its fields
                // are read.
                var list = JArray.Parse(await hub.Invoke<string>("GetAllCompaniesWithStatus"));
                var listed = Assert.Single(list);
                Assert.Equal("DDD010101DDD", (string)listed["RFC"]);
                Assert.True((bool)listed["TieneFIEL"]);

                // Editing the company with its own RFC and name is no duplicate; another company
                // with them is.
                Assert.True(await hub.Invoke<bool>("ValidateCompanyUniqueness", "DDD010101DDD", "Empresa por hub", company.CompanyGuid.ToString()));
                // Same RFC and name, but a different GUID, so this counts as a duplicate and
                // returns false.
                Assert.False(await hub.Invoke<bool>("ValidateCompanyUniqueness", "DDD010101DDD", "Empresa por hub", Guid.NewGuid().ToString()));

                // The FIEL's files are not where it says: the status tooltip names the RFC,
                // encoded for the attribute it is in.
                var span = await hub.Invoke<string>("GetStatusFielSpanHtml", company.CompanyGuid, "DDD\"010101DDD");
                Assert.Contains("title=\"Los certificados de la FIEL DDD&quot;010101DDD, no se encuentran", span);

                // A FIEL sent with a company's update, as the desktop sends it (with no company
                // yet), is saved as that company's.
                var otra = StorageTestStore.Company("EEE010101EEE", "Otra por hub");
                await hub.Invoke<string>("CreateCompany", otra, null, false);
                // Set before the update so the company is marked as having a FIEL when the FIEL
                // row is sent with it.
                otra.TieneFIEL = true;
                await hub.Invoke("UpdateCompany", otra, new FielRow
                {
                    RFC = "eee010101eee",
                    CertificateName = "nueva.cer",
                    CertificateFullPath = "/fiel/nueva.cer",
                    KeyName = "nueva.key",
                    KeyFullPath = "/fiel/nueva.key",
                    Password = "cifrada"
                });
                fiel = await hub.Invoke<FielRow>("GetFiel", otra.CompanyGuid);
                Assert.Equal("/fiel/nueva.key", fiel.KeyFullPath);
                Assert.Equal("EEE010101EEE", fiel.RFC);

                // For a GUID that is not stored, the hub returns an error string rather than
                // throwing.
                var unknown = await hub.Invoke<string>("ToggleCompanyEnable", Guid.NewGuid());
                Assert.StartsWith("Error en ToggleCompanyEnable", unknown);
            }
            finally
            {
                await host.StopAsync();
            }
        }

        [Fact]
        public async Task HubADD_AnswersSaciAvailabilityAndCreatesACompanyInTheADD()
        {
            using var store = new StorageTestStore();
            var saci = "http://localhost:18103/saci";
            // Disposed at the end of the method; its data folder lives under the store's temporary
            // path.
            using var add = new AddService.Servidor(saci, System.IO.Path.Combine(store.BasePath, "add"), AddService.Program.k_Version, 1);
            add.Start();
            // Static shared state, set before the host starts and cleared in the finally block;
            // the assembly turns off test parallelization, so other tests do not see it meanwhile.
            IxreNex.Infrastructure.ServiceLocator.ADDService = new IxreNex.ADD.ADDManager(saci);
            var host = new XmlServiceHost(store.BasePath, 18104);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection("http://localhost:18104/");
                var hub = connection.CreateHubProxy("HubADDService");
                await connection.Start();

                var availability = await hub.Invoke<JObject>("GetSaciAvailabilityAsync");
                // The SACI server started above is running, so availability must report IsActive.
                Assert.True((bool)availability["IsActive"]);
                var created = await hub.Invoke<JObject>("CreateCompanyInADD", StorageTestStore.Company("FFF010101FFF", "EMPRESA ADD"));
                Assert.NotNull((string)created["addCompanyID"]);
            }
            finally
            {
                await host.StopAsync();
                IxreNex.Infrastructure.ServiceLocator.ADDService = null;
            }
        }
    }
}
