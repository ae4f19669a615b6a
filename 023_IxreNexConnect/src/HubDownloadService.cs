/*
 * Exposes download-request operations to SignalR clients by forwarding each call to an
 * orchestrator that is taken from ServiceLocator when the hub is constructed. Most client methods
 * go through SafeHubCall, which logs any exception and returns a type-dependent fallback instead
 * of failing the client call. The metadata and StartThread methods call the orchestrator directly,
 * with no such wrapper. ProcessDownload is the only method that pushes data back, through the
 * IDownloadServicePush callback on the calling client.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Infrastructure;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
namespace IxreNex.Connect
{
    public class HubDownloadService : Hub<IDownloadServicePush>, IHubDownloadService
    {
        private readonly IOrchestrator _orchestrator;

        /// <summary>
        /// SignalR builds a new hub instance for each invocation, so this constructor, and its wait
        /// for the orchestrator, runs on every client call.
        /// </summary>
        public HubDownloadService()
        {
            try
            {
                SignalRDiagLogger.Initialize();
                SignalRDiagLogger.Write("INFO", "HubDownloadService constructor invocado.", null);
                Console.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [DIAG] HubDownloadService constructor invocado.");
                // Blocks the constructing thread for up to about 30 seconds if the orchestrator
                // has not yet been published.
                _orchestrator = WaitForOrchestrator();
                SignalRDiagLogger.Write("INFO", "HubDownloadService: Orchestrator obtenido OK.", null);
                Console.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [DIAG] HubDownloadService: Orchestrator obtenido.");
            }
            catch (Exception ex)
            {
                SignalRDiagLogger.Write("FATAL",
                                        "HubDownloadService constructor falló - primera conexión de cliente",
                                        ex);
                Console.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [FATAL] HubDownloadService constructor falló: {ex.GetType().Name}: {ex.Message}");
                ExceptionManager.ManageException(ex, "HubDownloadService constructor falló - posible crash en primera conexión de cliente", "");
                // After a failed construction the field stays null. Wrapped calls then fail inside
                // SafeHubCall and return their fallback, while unwrapped calls throw back to the
                // client.
                _orchestrator = null;
            }
        }

        /// <summary>
        /// Espera activa hasta que el orquestador se haya publicado en ServiceLocator.
        /// </summary>
        private static IOrchestrator WaitForOrchestrator()
        {
            // Polls 150 times with 200 ms sleeps, about 30 seconds in total, before giving up with
            // InvalidOperationException, which the constructor catches.
            for (int i = 0; i < 150; i++)
            {
                IOrchestrator orch = ServiceLocator.Orchestrator;
                if (orch != null) return orch;
                Thread.Sleep(200);
            }
            throw new InvalidOperationException(
                "El servicio de descarga no está listo. Reintente en unos segundos.");
        }

        /// <summary>
        /// Awaits the action and turns any exception into a logged entry plus a value chosen by the
        /// exact type of T, so clients receive data rather than a hub error.
        /// </summary>
        private async Task<T> SafeHubCall<T>(Func<Task<T>> action, string operationName)
        {
            try
            {
                return await action();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"HubADDService - {operationName}: {ex.Message}", "");

                // Only exact type matches count. For example, List<Company> gets an empty list,
                // but List<DownloadReqPackage> falls through to default(T).
                if (typeof(T) == typeof(bool))
                    return (T)(object)false;

                if (typeof(T) == typeof(string))
                    return (T)(object)$"Error en {operationName}: {ex.Message}";

                if (typeof(T) == typeof(AddCompanyresponse))
                    return (T)(object)new AddCompanyresponse
                    {
                        addCompanyID = null,
                        message = $"Error en {operationName}: {ex.Message}"
                    };

                if (typeof(T) == typeof(Company))
                    return (T)(object)new Company
                    {
                        Id = null,
                        Name = $"Error en {operationName}: {ex.Message}",
                        RFC = null
                    };

                if (typeof(T) == typeof(List<Company>))
                    return (T)(object)new List<Company>();

                // For every other type, including the DownloadRequest, DownloadDetail and list
                // results used below, the client receives null on failure.
                return default(T);
            }
        }

        /// <summary>
        /// The non-generic overload swallows the exception after logging it, so the client sees a
        /// completed call with no sign of the error.
        /// </summary>
        private async Task SafeHubCall(Func<Task> action, string operationName)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "HubADDService - " + operationName + ": " + ex.Message, "");
            }
        }

        // =====================================================================
        // Métodos invocables por el cliente
        // =====================================================================

        public async Task CancelRequest(DownloadRequest request)
        {
            await SafeHubCall(
                async () =>
                {
                    await _orchestrator.CancelRequest(request);
                },
                nameof(CancelRequest));
        }

        /// <summary>
        /// Returns the wrapper's task directly instead of awaiting it; the error handling is the
        /// same as in the async methods.
        /// </summary>
        public Task CancelDownloadRequest(string RFC, Guid guidCompany, int id)
        {
            return SafeHubCall(
                async () =>
                {
                    await _orchestrator.CancelDownloadRequest(RFC, guidCompany, id);
                },
                nameof(CancelDownloadRequest));
        }

        public async Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany)
        {
            return await SafeHubCall(
                () => _orchestrator.GetAllRequestByCompany(RFC, guidCompany),
                nameof(GetAllRequestByCompany));
        }

        public async Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID)
        {
            return await SafeHubCall(
                () => _orchestrator.GetAllDownloadDetails(guidCompany, downloadGUID),
                nameof(GetAllDownloadDetails));
        }

        /// <summary>
        /// Versión paginada de GetAllDownloadDetails.
        /// </summary>
        public async Task<DownloadDetail> GetDownloadDetails(
            Guid guidCompany,
            Guid downloadGUID,
            int pageNumber = 1,
            int pageSize = 100,
            DateTime? fechaInicio = null,
            DateTime? fechaFin = null,
            string tipoDocumento = null,
            string filterText = null,
            int sortField = 0,
            string sortOrder = "asc")
        {
            // The defaults ask for page 1 with 100 rows, no date, type or text filter, sort field
            // 0 and ascending order, and all of them are passed to the orchestrator unchanged.
            return await SafeHubCall(
                () => _orchestrator.GetDownloadDetails(
                    guidCompany, downloadGUID, pageNumber, pageSize,
                    fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder),
                nameof(GetDownloadDetails));
        }

        public async Task<List<DownloadReqPackage>> GetDownloadPackages(
            string RFC, Guid guidCompany, Guid downloadGUID)
        {
            return await SafeHubCall(
                () => _orchestrator.GetDownloadPackages(RFC, guidCompany, downloadGUID),
                nameof(GetDownloadPackages));
        }

        public async Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
        {
            return await SafeHubCall(
                async () => await _orchestrator.GetOverallRequestStatus(),
                nameof(GetOverallRequestStatus));
        }

        public async Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id)
        {
            return await SafeHubCall(
                () => _orchestrator.GetRequestById(RFC, guidCompany, id),
                nameof(GetRequestById));
        }

        public async Task<DownloadDetail> LoadRequestDetails(
            string RFC,
            Guid guidCompany,
            int id,
            CfdiSearchFilters Filtros)
        {
            return await SafeHubCall(
                () => _orchestrator.LoadRequestDetails(RFC, guidCompany, id, Filtros),
                nameof(LoadRequestDetails));
        }

        /// <summary>
        /// The orchestrator is cast to IAddMetadataService on each call. If it does not implement
        /// that interface, or is null, the exception reaches the client because there is no
        /// SafeHubCall here.
        /// </summary>
        public void ModificaMetadata(
            Guid CompanyGuid,
            Guid? DocAdd,
            DownloadReqDocument DocDat)
        {
            ((IAddMetadataService)_orchestrator).ModificaMetadata(CompanyGuid, DocAdd, DocDat);
        }

        /// <summary>
        /// Applies one DownloadReqDocument to every GUID in Docs through the same unwrapped cast as
        /// ModificaMetadata.
        /// </summary>
        public void ModificaMetadataMasivo(
            Guid CompanyGuid,
            List<Guid> Docs,
            DownloadReqDocument DocDat)
        {
            ((IAddMetadataService)_orchestrator).ModificaMetadataMasivo(CompanyGuid, Docs, DocDat);
        }

        /// <summary>
        /// Errors are only logged, so the client cannot tell whether the check ran.
        /// </summary>
        public async Task PeriodicCheck()
        {
            await SafeHubCall(
                async () =>
                {
                    await _orchestrator.PeriodicCheck();
                },
                nameof(PeriodicCheck));
        }

        /// <summary>
        /// Runs the download, then rereads all of the company's requests and their packages, and
        /// sends both lists to the caller only. If any step throws, nothing is sent.
        /// </summary>
        public async Task ProcessDownload(CfdiDownloadParameter requestConfig)
        {
            await SafeHubCall(
                async () =>
                {
                    await _orchestrator.ProcessDownload(
                        requestConfig,
                        false);

                    // The request list is read after ProcessDownload completes, so it includes
                    // whatever that call stored.
                    var requests = await _orchestrator.GetAllRequestByCompany(
                        requestConfig.Rfc,
                        requestConfig.guidCompany);

                    var allPackages = new List<DownloadReqPackage>();
                    // Makes one sequential GetDownloadPackages call per request, so the time taken
                    // grows with the number of requests the company has.
                    foreach (var request in requests)
                    {
                        var pkgList = await _orchestrator.GetDownloadPackages(
                            requestConfig.Rfc,
                            requestConfig.guidCompany,
                            request.DownloadGUID);
                        // Empty package lists are skipped; the combined list keeps the order of
                        // the requests.
                        if (pkgList.Count > 0)
                            allPackages.AddRange(pkgList);
                    }

                    // Delivery happens through the client callback, not a return value, so a
                    // client that does not handle ReceiveCompanyRequests gets no result.
                    await Clients.Caller.ReceiveCompanyRequests(
                        requests,
                        allPackages);
                },
                nameof(ProcessDownload));
        }

        /// <summary>
        /// Not wrapped, so an exception from the orchestrator, or a null orchestrator, reaches the
        /// client. The ServiceLocator flag is read on every call.
        /// </summary>
        public void StartThread()
        {
            _orchestrator.StartThread(ServiceLocator.IsInstalledSaci);
        }

        /// <summary>
        /// Forwards the detail list and response straight through the IAddMetadataService cast,
        /// with no error handling.
        /// </summary>
        public void UpdateAddMetadata(
            List<DownloadReqDocument> detailUuids,
            DownloadReqDocument response)
        {
            ((IAddMetadataService)_orchestrator).UpdateAddMetadata(detailUuids, response);
        }

        /// <summary>
        /// On failure this returns null, because List&lt;string&gt; has no entry in the fallback
        /// table.
        /// </summary>
        public async Task<List<string>> GetListResp(Guid CompanyGuid)
        {
            return await SafeHubCall(
                () => ((IAddMetadataService)_orchestrator).GetListResp(CompanyGuid),
                nameof(GetListResp));
        }

        /// <summary>
        /// Only writes a timestamped console line and returns nothing; it does not touch the
        /// orchestrator.
        /// </summary>
        public void Ping()
        {
            Console.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] - [PING] DownloadService");
        }
    }
}
