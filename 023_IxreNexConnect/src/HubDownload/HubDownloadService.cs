/*
 * Exposes download-request operations to SignalR clients by forwarding each call to an
 * orchestrator taken from the service locator. The constructor blocks until that orchestrator
 * exists, so every method can use it. Every method that returns a value goes through the generic
 * SafeHubCall, which logs a failure and returns a fallback value instead of throwing. The void,
 * cancel and task-only methods either call the orchestrator directly or rethrow after logging.
 * ProcessDownload pushes a provisional table row to the caller right away. It then refreshes the
 * caller's full request list and starts a periodic check in the background.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using IxreNex.Abstractions.Connect;
using IxreNex.Models.Storage.Descargas;
using System.Collections.Generic;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.Models.Download;
using IxreNex.Infrastructure;
using IxreNex.Models.Cliente;

namespace IxreNex.Connect.HubDownload
{
    /// <summary>
    /// ASP.NET SignalR builds a new hub instance for each invocation, so the orchestrator wait in
    /// the constructor can run on any call made before the locator is populated.
    /// </summary>
    public class HubDownloadService : Hub<IDownloadServicePush>, IHubDownloadService
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards, because the wait either returns a
        /// value or throws.
        /// </summary>
        private readonly IOrchestrator _orchestrator;

        public HubDownloadService()
        {
            // This blocks the calling thread for up to a minute; if the wait throws, the hub
            // cannot be constructed and the client's call fails.
            this._orchestrator = WaitForOrchestrator();
        }


        /// <summary>
        /// Espera a que el ServiceLocator tenga disponible el orchestrator.
        /// Este tipo de hub se inicializa antes de que los servicios estén listos.
        /// </summary>
        private static IOrchestrator WaitForOrchestrator()
        {
            // 120 attempts with a 500 ms sleep between them gives a worst case of 120 × 0.5 s = 60
            // s before giving up.
            for (int i = 0; i < 120; i++) // máx 60 segundos
            {
                var orch = Infrastructure.ServiceLocator.Orchestrator;
                // Returns the first non-null orchestrator seen, so startup continues as soon as
                // the locator is populated.
                if (orch != null) return orch;
                System.Threading.Thread.Sleep(500);
            }
            // Reached only after all 120 polls have seen null.
            throw new InvalidOperationException(
                "El servicio de descarga no está listo. Reintente en unos segundos.");
        }

        // --- WRAPPER SEGURO GENÉRICO ---
        // Evita que excepciones de negocio (datos no encontrados o procesos en ejecución)
        // cierren la conexión SignalR del cliente.
        private async Task<T> SafeHubCall<T>(Func<Task<T>> action, string operationName)
        {
            // Any exception from the delegated call is caught here, so the client gets a value
            // rather than a hub error.
            try
            {
                return await action();
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, $"HubADDService - {operationName}: {ex.Message}", "");
                
                // Retornamos valores por defecto según el tipo esperado
                if (typeof(T) == typeof(bool)) return (T)(object)false;
                // A string result carries the error text, such as "Error en GetListResp: ..."
                // built from the operation name and the exception message.
                if (typeof(T) == typeof(string)) return (T)(object)$"Error en {operationName}: {ex.Message}";
                // These model types get an object whose message or Name field holds the error text
                // and whose id fields are null, so callers must check those ids.
                if (typeof(T) == typeof(IxreNex.Models.ADD.Client.AddCompanyresponse))
                    return (T)(object)new IxreNex.Models.ADD.Client.AddCompanyresponse { addCompanyID = null, message = $"Error en {operationName}: {ex.Message}" };
                if (typeof(T) == typeof(IxreNex.Models.ADD.Company))
                    return (T)(object)new IxreNex.Models.ADD.Company { Id = null, Name = $"Error en {operationName}: {ex.Message}", RFC = null };
                if (typeof(T) == typeof(List<IxreNex.Models.ADD.Company>))
                    return (T)(object)new List<IxreNex.Models.ADD.Company>();

                // Every result type this hub actually uses falls through to here: IEnumerable,
                // List, Dictionary, DownloadDetail and DateTime? all become null. For example, a
                // failing GetMaxFechaFinal returns null, not a date.
                return default(T);
            }
        }

        /// <summary>
        /// Unlike the generic overload, this one logs and then rethrows, so failures in
        /// PeriodicCheck and ProcessDownload still reach the client as hub errors.
        /// </summary>
        private async Task SafeHubCall(Func<Task> action, string operationName)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, $"HubADDService - {operationName}: {ex.Message}", "");
                throw;
            }
        }

        // 1. NUEVO: Cancelación por Objeto (Flujo directo)
        public async Task CancelRequest(DownloadRequest request)
        {
            // Not wrapped, so orchestrator exceptions from cancellation propagate straight to the
            // client.
            await _orchestrator.CancelRequest(request);
        }

        // 2. OBSOLETO: Cancelación por Parámetros (Soporte App/Legacy)
        public async Task CancelDownloadRequest(string RFC, Guid guidCompany, int id)
        {
            await _orchestrator.CancelDownloadRequest(RFC, guidCompany, id);
        }

        /// <summary>
        /// Returns null on any orchestrator failure, through the generic wrapper's default branch.
        /// </summary>
        public async Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetAllRequestByCompany(RFC, guidCompany);
            }, "GetAllRequestByCompany");
        }

        public async Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetMaxFechaFinal(rfc, guidCompany);
            }, "GetMaxFechaFinal");
        }

        /// <summary>
        /// Sobrecarga para app Android que llama con 2 parámetros.
        /// </summary>
        public async Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID)
        {
            return await SafeHubCall(async () =>
            {
                return await _orchestrator.GetAllDownloadDetails(guidCompany, downloadGUID);
            }, "GetAllDownloadDetails");
        }

        /// <summary>
        /// Omitted arguments give page 1, 100 rows, sort field 0 ascending and no date, type or
        /// text filters.
        /// </summary>
        public async Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc")
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetDownloadDetails(guidCompany, downloadGUID, pageNumber, pageSize, fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder);
            }, "GetDownloadDetails");
        }

        public async Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetDownloadPackages(RFC, guidCompany, downloadGUID);
            }, "GetDownloadPackages");
        }

        public async Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetAllPackagesByCompany(RFC, guidCompany);
            }, "GetAllPackagesByCompany");
        }

        /// <summary>
        /// The result maps each requested download GUID to its packages; a failure yields null, not
        /// an empty dictionary.
        /// </summary>
        public async Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(
            string RFC, Guid guidCompany, List<Guid> downloadGUIDs)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetDownloadPackagesBatch(RFC, guidCompany, downloadGUIDs);
            }, "GetDownloadPackagesBatch");
        }

        public async Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetOverallRequestStatus();
            }, "GetOverallRequestStatus");
        }

        public async Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetRequestById(RFC, guidCompany, id);
            }, "GetRequestById");
        }

        public async Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros)
        {
            // The stopwatch starts outside the wrapper and stops inside it only after the
            // orchestrator returns, so a failing call logs no timing.
            var sw = System.Diagnostics.Stopwatch.StartNew(); // DIAG

            var result = await SafeHubCall(async () =>
            {
                var detail = await _orchestrator.LoadRequestDetails(RFC, guidCompany, id, Filtros);

                sw.Stop(); // DIAG
                // Timing is written only when the ORCH logging category is enabled.
                if (IxreNex.Common.Logging.WorkerLogger.Instance.IsEnabled("ORCH"))
                    IxreNex.Common.Logging.WorkerLogger.Instance.Infrastructure("ORCH", "DIAG-PERF",
                        $"HUB LoadRequestDetails: {sw.ElapsedMilliseconds}ms (RFC:{RFC} Id:{id})", null);

                return detail;
            }, "LoadRequestDetails");

            return result;
        }



        /// <summary>
        /// This and the other void metadata methods run synchronously and unwrapped, so their
        /// exceptions reach the client.
        /// </summary>
        public void ModificaMetadata(Guid CompanyGuid, Guid? DocAdd, DownloadReqDocument DocDat)
        {
            _orchestrator.ModificaMetadata(CompanyGuid, DocAdd, DocDat);
        }
        public void ModificaMetadataMasivo(Guid CompanyGuid, List<Guid> Docs, DownloadReqDocument DocDat)
        {
            _orchestrator.ModificaMetadataMasivo(CompanyGuid, Docs, DocDat);
        }
        public async Task PeriodicCheck()
        {
            // Uses the rethrowing wrapper, so a failed check is both logged and reported to the
            // caller.
            await SafeHubCall(async () =>
            {
                await _orchestrator.PeriodicCheck();
            }, "PeriodicCheck");
        }
        public async Task ProcessDownload(CfdiDownloadParameter requestConfig)
        {
            await SafeHubCall(async () =>
            {
                // The request is created first; its result supplies the id and dates for the
                // immediate row.
                var result = await _orchestrator.ProcessDownload(requestConfig);

                // Build a structured row from the request config and push it to the app immediately
                var row = BuildImmediateTableRow(result, requestConfig);
                // The row is sent only to the calling connection, before the background work
                // starts.
                await Clients.Caller.EvUpdateDownloadRecord(row);

                // Refresh full request list in background so the cliente also sees the new request in the
                // complete queue (so it no longer appears as "not present" on later refreshes).
                // Después se dispara el chequeo periódico para que el ciclo de polling
                // arranque sin depender exclusivamente del timer del cliente.
                // Esto evita que las solicitudes queden pegadas en Solicitado/Cargando
                // cuando el cliente no tiene conexión SignalR activa.
                _ = Task.Run(async () =>
                {
                    // This task is not awaited, so the outer wrapper never sees its exceptions;
                    // each step therefore catches and logs its own failures.
                    try
                    {
                        var allRequests = await _orchestrator.GetAllRequestByCompany(
                            requestConfig.Rfc, requestConfig.guidCompany);
                        List<DownloadReqPackage> allPackages;
                        // A package lookup failure falls back to an empty list, so the request
                        // list is still sent.
                        try
                        {
                            allPackages = await _orchestrator.GetAllPackagesByCompany(
                                requestConfig.Rfc, requestConfig.guidCompany);
                        }
                        catch (Exception)
                        {
                            allPackages = new List<DownloadReqPackage>();
                        }
                        await Clients.Caller.ReceiveCompanyRequests(allRequests, allPackages);
                    }
                    catch (Exception ex)
                    {
                        IxreNex.Common.ExceptionManager.ManageException(ex, "ProcessDownload-BatchRefresh-Background", "");
                    }

                    // Runs in its own try block, so the periodic check starts even when the
                    // refresh above failed.
                    try
                    {
                        await _orchestrator.PeriodicCheck();
                    }
                    catch (Exception ex)
                    {
                        IxreNex.Common.ExceptionManager.ManageException(ex, "ProcessDownload-PeriodicCheck-Background", "");
                    }
                });
            }, "ProcessDownload");
        }
        public void StartThread()
        {
            // Forwards the locator's installation flag, leaving the thread behaviour to the
            // orchestrator.
            _orchestrator.StartThread(ServiceLocator.IsInstalledSaci);
        }

        public void UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response)
        {
            _orchestrator.UpdateAddMetadata(detailUuids, response);
        }
        public async Task<List<string>> GetListResp(Guid CompanyGuid)
        {
            return await SafeHubCall(async () => 
            {
                return await _orchestrator.GetListResp(CompanyGuid);
            }, "GetListResp");
        }

        public void Ping()
        {
            // Only writes a local timestamp to the console; nothing is returned to or pushed to
            // the client.
            Console.WriteLine(String.Format("[{0:HH:mm:ss.fff}] - [PING] DownloadService", DateTime.Now));
        }

        public async Task<List<RequestStatusSummary>> GetActiveRequestsSnapshot(string rfc, Guid companyGuid)
        {
            // A blank RFC or an empty GUID returns an empty list without calling the orchestrator,
            // unlike other methods, which return null on failure.
            if (string.IsNullOrWhiteSpace(rfc) || companyGuid == Guid.Empty)
                return new List<RequestStatusSummary>();

            return await SafeHubCall(async () =>
                await _orchestrator.GetActiveRequestsSnapshot(rfc, companyGuid),
                "GetActiveRequestsSnapshot");
        }

        /// <summary>
        /// Builds a structured TableRowData from a ProcessParameter result and the downloader config.
        /// </summary>
        private TableRowData BuildImmediateTableRow(ProcessParameter result, CfdiDownloadParameter config)
        {
            // The row is built entirely from the created request; result.Download is dereferenced
            // without a null check.
            var req = result.Download;
            // Format documents type
            string documents = req.IncluyeEmitidos && req.IncluyeRecibidos ? "Emitidos/Recibidos"
                                : req.IncluyeRecibidos ? "Recibidos"
                                : "Emitidos";
            // Both flags give "Emitidos/Recibidos", received only gives "Recibidos", and anything
            // else gives "Emitidos". Cancelled-only adds a suffix, for example "Emitidos/Recibidos
            // Solo cancelados".
            if (req.SoloElementosCancelados == true) documents += " Solo cancelados";

            // The date range uses dd/MM/yyyy, so 1 to 31 January renders as "01/01/yyyy -
            // 31/01/yyyy" with the actual year.
            string rangeText = $"{req.FechaInicial:dd/MM/yyyy} - {req.FechaFinal:dd/MM/yyyy}";

            // The id is zero-padded to five digits, so 42 becomes "00042". The status is fixed at
            // "Procesando", the progress column holds the enum name INICIO, and both the download
            // and cancel buttons are shown.
            return new TableRowData(
                // A
                req.Id.ToString("00000"),
                // B
                req.FechaSolicitud.ToString("dd/MM/yyyy HH:mm"),
                // C
                documents,
                // D
                rangeText,
                // E
                "Procesando",
                // F
                $"{EDownloadProgress.INICIO}",
                // G
                true,   // mostrarButtonDownload
                true    // mostrarButtonCancelar
            );
        }

    }
}
