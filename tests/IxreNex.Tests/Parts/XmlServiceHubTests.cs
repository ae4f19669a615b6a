using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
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
        private const string Url = "http://localhost:18101/";

        [Fact]
        public async Task HubDownload_QueuesARequestPushesItsRowAndListsIt()
        {
            using var store = new StorageTestStore();
            var company = StorageTestStore.Company("CCC010101CCC");
            await store.Storage.GuardarEmpresaAsync(company);
            var host = new XmlServiceHost(store.BasePath, 18101);
            await host.StartAsync();
            try
            {
                using var connection = new HubConnection(Url);
                var hub = connection.CreateHubProxy("HubDownloadService");
                var row = new TaskCompletionSource<TableRowData>();
                var lists = new TaskCompletionSource<JArray>();
                hub.On<TableRowData>("EvUpdateDownloadRecord", r => row.TrySetResult(r));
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

                Assert.Same(row.Task, await Task.WhenAny(row.Task, Task.Delay(10000)));
                Assert.Equal("01/02/2024 - 29/02/2024", row.Task.Result.Rangos_de_fecha);
                Assert.Same(lists.Task, await Task.WhenAny(lists.Task, Task.Delay(10000)));
                Assert.Single(lists.Task.Result);

                var requests = await hub.Invoke<List<DownloadRequest>>("GetAllRequestByCompany", company.RFC, company.CompanyGuid);
                Assert.Equal(new DateTime(2024, 2, 1), Assert.Single(requests).FechaInicial);
            }
            finally
            {
                await host.StopAsync();
            }
        }
    }
}
