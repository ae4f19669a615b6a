/*
 * Tests the download orchestrator against a SQLite store in a temporary folder. Create builds the
 * orchestrator, and each orchestrator test saves a company, queues a request through
 * ProcessDownload and reads it back through the orchestrator's query methods. WaitForStatus polls
 * until the worker loop started by StartThread sets the status a test waits for. The remaining
 * tests build queue items, the priority queue service and the error classifier directly, without
 * an orchestrator. Every StartThread is paired with a StopProcess, so the worker task ends before
 * the store is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Infrastructure;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Application.Services.Downloads;
using IxreNex.XmlDownload.Domain.Queue.Services;
using IxreNex.XmlDownload.Queue.Infrastructure;
using IxreNex.XmlDownload.Services;
using Xunit;
using Package = IxreNex.Models.Storage.Descargas.DownloadReqPackage;

namespace IxreNex.Tests
{
    /// <summary>
    /// The download orchestrator of 029 created the way the service's start creates it, over the
    /// SQLite store in a temporary folder, with no download channel reachable.
    /// </summary>
    public class OrchestratorTests
    {
        /// <summary>
        /// One ProcessManager instance goes to the orchestrator, the CFDI download service and the
        /// package pipeline, all over the same store's Storage and Query. A fresh GlobalParameters
        /// goes to both the service and the orchestrator.
        /// </summary>
        private static Orchestrator Create(StorageTestStore store)
        {
            var parameters = new GlobalParameters();
            var processManager = new ProcessManager(store.Storage, store.Query);
            return new Orchestrator(processManager, store.Storage, store.Query,
                new CfdiDownloadService(parameters, processManager),
                new PackageDownloadPipeline(processManager, store.Query),
                new ImpersonationService(), null, parameters);
        }

        /// <summary>
        /// A January 2024 request for both issued and received CFDI. The first test below finds two
        /// packages for it.
        /// </summary>
        private static CfdiDownloadParameter Parameter(Models.Storage.Data.CompaniesData company) => new CfdiDownloadParameter
        {
            guidCompany = company.CompanyGuid,
            Rfc = company.RFC,
            FromDate = new DateTime(2024, 1, 1),
            ToDate = new DateTime(2024, 1, 31),
            IncludeEmmited = true,
            IncludeReceived = true,
            Directory = "descargas"
        };

        /// <summary>
        /// Polls every 100 ms for at most 200 rounds, about 20 seconds, until done accepts the
        /// status. The first check sees null, so done must return false for null or no poll
        /// happens. On timeout the last status read is returned, which the caller's assert then
        /// rejects.
        /// </summary>
        private static async Task<string> WaitForStatus(Orchestrator orchestrator, string rfc, Guid company, int id, Func<string, bool> done)
        {
            string status = null;
            for (int i = 0; i < 200 && !done(status); i++)
            {
                await Task.Delay(100);
                // The ?. keeps a request that cannot be found yet from throwing, and the status
                // stays null.
                status = (await orchestrator.GetRequestById(rfc, company, id))?.EstatusDescarga;
            }
            return status;
        }

        [Fact]
        public async Task Request_IsQueuedReadBackCancelledAndTheOrchestratorStops()
        {
            using var store = new StorageTestStore();
            var company = StorageTestStore.Company("AAA010101AAA");
            await store.Storage.GuardarEmpresaAsync(company);
            var orchestrator = Create(store);
            var updates = new ConcurrentQueue<CFDIDownloadedEventArgs>();
            orchestrator.OnUpdateDownload += (s, e) => updates.Enqueue(e);

            // Queued before the loops start: with no channel reachable a running worker would end
            // the packages in error before the cancel comes.
            var queued = await orchestrator.ProcessDownload(Parameter(company));

            // The company holds only the request just queued, so exactly one must come back, with
            // the GUID that ProcessDownload returned.
            var requests = (await orchestrator.GetAllRequestByCompany(company.RFC, company.CompanyGuid)).ToList();
            Assert.Equal(queued.Download.DownloadGUID, Assert.Single(requests).DownloadGUID);
            var request = await orchestrator.GetRequestById(company.RFC, company.CompanyGuid, requests[0].Id);
            var packages = await orchestrator.GetDownloadPackages(company.RFC, company.CompanyGuid, request.DownloadGUID);
            Assert.Equal(2, packages.Count);

            // Cancelling must both store CANCELADO, compared as its integer code in text, and
            // raise OnUpdateDownload for this request through the handler attached above.
            await orchestrator.CancelRequest(request);
            var status = (await orchestrator.GetRequestById(company.RFC, company.CompanyGuid, request.Id)).EstatusDescarga;
            Assert.Equal(((int)EDownloadProgress.CANCELADO).ToString(), status);
            Assert.Contains(updates, u => u.Request?.DownloadGUID == request.DownloadGUID);

            // The worker starts only after the cancel. StopProcess must then end the task that
            // StartThread returned within 15 seconds; otherwise WhenAny yields the delay and
            // Assert.Same fails.
            var running = orchestrator.StartThread(false);
            await orchestrator.StopProcess();
            Assert.Same(running, await Task.WhenAny(running, Task.Delay(15000)));
        }

        [Fact]
        public async Task Package_WithNoChannelReachable_EndsTheRequestInError()
        {
            using var store = new StorageTestStore();
            var company = StorageTestStore.Company("BBB010101BBB");
            await store.Storage.GuardarEmpresaAsync(company);
            var orchestrator = Create(store);
            // Here the worker starts first, so it takes the queued packages and, with no channel
            // reachable, drives the request to ERROR.
            var running = orchestrator.StartThread(false);

            var queued = await orchestrator.ProcessDownload(Parameter(company));
            var status = await WaitForStatus(orchestrator, company.RFC, company.CompanyGuid, queued.Download.Id,
                s => s == ((int)EDownloadProgress.ERROR).ToString());

            await orchestrator.StopProcess();
            Assert.Equal(((int)EDownloadProgress.ERROR).ToString(), status);
            var request = await orchestrator.GetRequestById(company.RFC, company.CompanyGuid, queued.Download.Id);
            // The failure reason is kept on the request; only the phrase "no disponible" is
            // checked.
            Assert.Contains("no disponible", request.Error);
        }

        [Fact]
        public void QueueItems_BuiltApartForTheSamePackage_AreEqual()
        {
            var company = Guid.NewGuid();
            // Each call makes a new package with the same Id and company but a new DownloadGuid,
            // so equality can come neither from reference nor from DownloadGuid.
            Package Paquete() => new Package { Id = 7, GuidCompany = company, DownloadGuid = Guid.NewGuid() };

            // These Download-namespace items are equal across HIGH and LOW, so their equality
            // ignores priority.
            Assert.True(new Models.Download.ServiceQueueItem(Paquete(), EPriority.HIGH)
                .Equals(new Models.Download.ServiceQueueItem(Paquete(), EPriority.LOW)));
            Assert.True(new Models.Queue.ServiceQueueItem(Paquete(), Models.Queue.Enums.EPriority.HIGH)
                .Equals(new Models.Queue.ServiceQueueItem(Paquete(), Models.Queue.Enums.EPriority.HIGH)));
            // Only the Id differs here (7 against 8), and that alone makes the Queue items
            // unequal.
            Assert.False(new Models.Queue.ServiceQueueItem(Paquete(), Models.Queue.Enums.EPriority.HIGH)
                .Equals(new Models.Queue.ServiceQueueItem(new Package { Id = 8, GuidCompany = company }, Models.Queue.Enums.EPriority.HIGH)));
        }

        [Fact]
        public async Task LeasedPackage_WhoseGroupingFails_IsQueuedAgain()
        {
            // Only the URGENT channel is kept in a variable, so the test can enqueue into it and
            // inspect it after extraction.
            var urgent = new PriorityPackageChannel(Models.Queue.Enums.EPriority.URGENT);
            // No store to read the company's RFC from: grouping the leased package fails.
            var queues = new QueueService(null, null, null, null, new GlobalParameters(), urgent,
                new PriorityPackageChannel(Models.Queue.Enums.EPriority.HIGH), new PriorityPackageChannel(Models.Queue.Enums.EPriority.LOW));
            var package = new Package { Id = 7, GuidCompany = Guid.NewGuid(), DownloadGuid = Guid.NewGuid() };
            urgent.Enqueue(new Models.Queue.ServiceQueueItem(package, Models.Queue.Enums.EPriority.URGENT));

            // No group comes back, but the package must not be lost: it returns to the channel it
            // was leased from, as the same Package object.
            Assert.Empty(await queues.ExtractAndGroupPackagesByRFCAndPriorityAsync());

            Assert.Equal(1, urgent.Count());
            Assert.True(urgent.TryDequeue(out var again));
            Assert.Same(package, again.Package);
        }

        [Fact]
        public async Task LeasedPackage_StillInFlight_KeepsItsKeyThroughMaintenanceCleanup()
        {
            using var store = new StorageTestStore();
            var urgent = new PriorityPackageChannel(Models.Queue.Enums.EPriority.URGENT);
            var queues = new QueueService(store.Storage, store.Query, null, null, new GlobalParameters(), urgent,
                new PriorityPackageChannel(Models.Queue.Enums.EPriority.HIGH), new PriorityPackageChannel(Models.Queue.Enums.EPriority.LOW));
            var item = new Models.Queue.ServiceQueueItem(new Package { Id = 7, GuidCompany = Guid.NewGuid(), DownloadGuid = Guid.NewGuid() },
                Models.Queue.Enums.EPriority.URGENT);
            urgent.Enqueue(item);
            // With a real store, extraction leases the item and returns one group; the package is
            // left in flight, not completed.
            Assert.Single(await queues.ExtractAndGroupPackagesByRFCAndPriorityAsync());

            // Cleanup must keep the leased item's key in the channel, because the package is still
            // being worked on.
            queues.CleanOrphanedKeys();

            Assert.True(urgent.ContainsKey(item.ServiceKey.Key));
        }

        [Fact]
        public void RangeTooLargeCode_IsClassifiedForSubdivision()
        {
            var classifier = new IxreNex.XmlDownload.Application.Services.ErrorClassifier();

            // The classifier maps this code to Subdivision and does not treat it as terminal.
            Assert.Equal(IxreNex.Abstractions.Orchestrator.ErrorClassification.Subdivision, classifier.Classify(5000));
            Assert.False(classifier.IsTerminal(5000));
        }
    }
}
