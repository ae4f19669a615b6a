/*
 * Client-side proxy that implements IHubDownloadService by forwarding each call, by name and with
 * positional arguments, to a SignalR hub. Every call goes through a SafeInvoke variant, which
 * races the hub call against a timeout. The hub call first runs EnsureConnectedAsync, which
 * reconnects with backoff inside a time budget. Timeouts, backoff values and budgets all come from
 * one SignalRClientConfig created per proxy. Methods returning Task pass failures to the caller.
 * The async void methods either log them or, for a StartThread timeout, drop them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.AspNet.SignalR.Client;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Abstractions.Connect;
using IxreNex.Logger;

namespace IxreNex.WF.Communication
{
    public partial class DownloadServiceProxy : IHubDownloadService
    {
        private readonly Form _owner;
        private readonly IHubProxy _hubProxy;
        /// <summary>
        /// EnsureConnectedAsync polls this connection's State and calls Start on it, so it is the
        /// link that every hub call depends on.
        /// </summary>
        private readonly Microsoft.AspNet.SignalR.Client.HubConnection _connection;
        /// <summary>
        /// Built in the constructor and never replaced; it supplies the method timeout, the cancel
        /// timeout, the reconnection budget and the backoff parameters.
        /// </summary>
        private readonly SignalRClientConfig _config;

        public DownloadServiceProxy(Form ownerForm, Microsoft.AspNet.SignalR.Client.HubConnection connection, IHubProxy hubProxy)
        {
            _owner = ownerForm;
            _connection = connection;
            _hubProxy = hubProxy;
            _config = new SignalRClientConfig();
        }

        /// <summary>
        /// Asegura que la conexión esté activa, intentando reconectar si es necesario
        /// </summary>
        private async Task EnsureConnectedAsync()
        {
            // A connected state returns at once with no timing, so the normal path costs only this
            // check.
            if (_connection.State != ConnectionState.Connected)
            {
                var stopwatch = Stopwatch.StartNew();
                int reconnectionAttempt = 0;

                // Each pass first checks the budget, then handles one state; the loop ends only on
                // success or an exhausted budget.
                while (_connection.State != ConnectionState.Connected)
                {
                    // Verificar timeout
                    if (stopwatch.ElapsedMilliseconds >= _config.MaxReconnectionTimeMs)
                    {
                        break;
                    }

                    // Calcular delay con backoff exponencial
                    int delayMs = CalculateBackoffDelay(
                        reconnectionAttempt,
                        _config.BackoffBaseMs,
                        _config.BackoffFactor,
                        _config.BackoffMaxDelayMs
                    );

                    // Verificar que no exceda el timeout restante
                    long remainingMs = _config.MaxReconnectionTimeMs - stopwatch.ElapsedMilliseconds;
                    // Even after the top check passes, time may have run out while the delay was
                    // computed, so the remainder is checked again.
                    if (remainingMs <= 0)
                    {
                        break; // Ya no queda tiempo, salir del bucle
                    }

                    // This caps only the wait. If the budget were 30000 ms and 29200 ms had
                    // elapsed, a computed delay of 2000 would shrink to 800.
                    delayMs = (int)Math.Min(delayMs, remainingMs);

                    // Solo reconectar si está desconectado
                    switch (_connection.State)
                    {
                        // The state is read again here because it can change between the loop
                        // condition and this point.
                        case ConnectionState.Connected:
                            return;

                        case ConnectionState.Connecting:
                            // Esperar a que termine la conexión en curso
                            await Task.Delay(delayMs);
                            break;

                        case ConnectionState.Disconnected:
                            try
                            {
                                // A successful Start adds no delay, and the next pass sees the new
                                // state. Start's own duration is not capped by the remaining time;
                                // the budget is checked again only at the top of the loop.
                                await _connection.Start();
                            }
                            catch (Exception ex)
                            {
                                // Continuar con el backoff si la reconexión falla
                                await Task.Delay(delayMs);
                            }
                            break;

                        case ConnectionState.Reconnecting:
                            // Ya está reconectando, esperar un poco
                            await Task.Delay(delayMs);
                            break;
                    }

                    reconnectionAttempt++;
                }

                // Any loop exit other than the return lands here, so callers get an
                // InvalidOperationException and not a silent failure.
                if (_connection.State != ConnectionState.Connected)
                {
                    throw new InvalidOperationException("No se pudo reconectar al servidor SignalR.");
                }
            }
        }

        /// <summary>
        /// Método genérico para invocar métodos del Hub con reconexión automática
        /// </summary>
        private async Task<T> SafeInvoke<T>(string method, params object[] args)
        {
            try
            {
                // The task starts before the timer, and InvokeCore awaits EnsureConnectedAsync
                // first, so reconnection time counts against HubMethodTimeoutMs.
                var task = InvokeCore<T>(method, args);

                using (var cts = new System.Threading.CancellationTokenSource(_config.HubMethodTimeoutMs))
                {
                    var delayTask = Task.Delay(_config.HubMethodTimeoutMs, cts.Token);
                    // The token cancels at the same moment the delay would end. A cancelled delay
                    // still counts as completed, so either way the result is a timeout.
                    var completedTask = await Task.WhenAny(task, delayTask);

                    // Throwing here does not cancel the hub call; it keeps running and its result
                    // or fault is left unobserved.
                    if (completedTask == delayTask)
                    {
                        throw new TimeoutException($"El método SignalR '{method}' excedió el tiempo límite de {_config.HubMethodTimeoutMs} ms.");
                    }

                    // Awaiting the finished task returns its value or rethrows its original
                    // exception, not an AggregateException.
                    return await task;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Versión no genérica para invocar métodos del Hub con reconexión automática
        /// </summary>
        private async Task SafeInvoke(string method, params object[] args)
        {
            try
            {
                var task = InvokeCoreVoid(method, args);

                using (var cts = new System.Threading.CancellationTokenSource(_config.HubMethodTimeoutMs))
                {
                    var delayTask = Task.Delay(_config.HubMethodTimeoutMs, cts.Token);
                    var completedTask = await Task.WhenAny(task, delayTask);

                    if (completedTask == delayTask)
                    {
                        throw new TimeoutException($"El método SignalR '{method}' (void) excedió el tiempo límite de {_config.HubMethodTimeoutMs} ms.");
                    }

                    await task;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// For the async void callers: a failure of SafeInvoke, a timeout included, is logged and
        /// not rethrown.
        /// </summary>
        private async Task SafeInvokeAndLog(string method, params object[] args)
        {
            try
            {
                // This wraps the non-generic SafeInvoke, so the same timeout and reconnection
                // rules apply before the failure is logged.
                await SafeInvoke(method, args);
            }
            catch (Exception ex)
            {
                IxreNex.Logger.Logger.WriteLog(IxreNex.Logger.LoggerType.Error, $"{method} falló: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Asegura la conexión e invoca el método del Hub devolviendo su resultado
        /// </summary>
        private async Task<T> InvokeCore<T>(string method, object[] args)
        {
            // Every hub call, typed or void, passes through this check, so no invoke goes out on a
            // connection that is not in the Connected state.
            await EnsureConnectedAsync();
            return await _hubProxy.Invoke<T>(method, args);
        }

        /// <summary>
        /// Asegura la conexión e invoca el método del Hub sin resultado
        /// </summary>
        private async Task InvokeCoreVoid(string method, object[] args)
        {
            await EnsureConnectedAsync();
            await _hubProxy.Invoke(method, args);
        }

        /// <summary>
        /// Invoca un método del Hub sin resultado con un tiempo límite propio
        /// </summary>
        private async Task SafeInvokeWithTimeout(int timeoutMs, string method, params object[] args)
        {
            try
            {
                // This works like the non-generic SafeInvoke but takes the caller's timeout. Here
                // the token source exists before the call starts, so the timer also covers
                // reconnection.
                using (var cts = new System.Threading.CancellationTokenSource(timeoutMs))
                {
                    var task = InvokeCoreVoid(method, args);
                    var delayTask = Task.Delay(timeoutMs, cts.Token);
                    var completedTask = await Task.WhenAny(task, delayTask);

                    if (completedTask == delayTask)
                    {
                        throw new TimeoutException($"El método SignalR '{method}' excedió el tiempo límite de {timeoutMs} ms.");
                    }

                    await task;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Every wrapper sends its arguments in the declared order, so the hub method of the same
        /// name must take them in that order and with compatible types.
        /// </summary>
        public Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany)
            => SafeInvoke<IEnumerable<DownloadRequest>>("GetAllRequestByCompany", RFC, guidCompany);
        public Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany)
            => SafeInvoke<DateTime?>("GetMaxFechaFinal", rfc, guidCompany);

        public Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id)
             => SafeInvoke<DownloadRequest>("GetRequestById", RFC, guidCompany, id);

        public Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros)
            => SafeInvoke<DownloadDetail>("LoadRequestDetails", RFC, guidCompany, id, Filtros);
        public Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID)
         => SafeInvoke<List<DownloadReqPackage>>("GetDownloadPackages", RFC, guidCompany, downloadGUID);

        public Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany)
         => SafeInvoke<List<DownloadReqPackage>>("GetAllPackagesByCompany", RFC, guidCompany);

        public Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs)
         => SafeInvoke<Dictionary<Guid, List<DownloadReqPackage>>>("GetDownloadPackagesBatch", RFC, guidCompany, downloadGUIDs);

        public Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID)
          => SafeInvoke<List<DownloadReqDocument>>("GetAllDownloadDetails", guidCompany, downloadGUID);

        /// <summary>
        /// All ten values are sent every time, so the defaults (page 1, size 100, sort field 0,
        /// "asc") reach the hub explicitly when the caller omits them.
        /// </summary>
        public Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc")
            => SafeInvoke<DownloadDetail>("GetDownloadDetails", guidCompany, downloadGUID, pageNumber, pageSize, fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder);

        public Task ProcessDownload(CfdiDownloadParameter requestConfig)
           => SafeInvoke("ProcessDownload", requestConfig);

        /// <summary>
        /// Both cancel methods use CancelTimeoutMs in place of the general method timeout, and a
        /// TimeoutException still reaches the caller.
        /// </summary>
        public Task CancelRequest(DownloadRequest request)
            => SafeInvokeWithTimeout(_config.CancelTimeoutMs, "CancelRequest", request);

        public Task CancelDownloadRequest(string RFC, Guid guidCompany, int id)
            => SafeInvokeWithTimeout(_config.CancelTimeoutMs, "CancelDownloadRequest", RFC, guidCompany, id);

        public Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
            => SafeInvoke<List<CompanyDownloadRequestStatus>>("GetOverallRequestStatus");

        public Task PeriodicCheck()
            => SafeInvoke("PeriodicCheck");

        public Task<List<string>> GetListResp(Guid CompanyGuid)
            => SafeInvoke<List<string>>("GetListResp", CompanyGuid);

        public Task<List<RequestStatusSummary>> GetActiveRequestsSnapshot(string rfc, Guid companyGuid)
           => SafeInvoke<List<RequestStatusSummary>>("GetActiveRequestsSnapshot", rfc, companyGuid);

        /// <summary>
        /// This is async void, so the caller cannot await it. An exception from SafeInvoke, a
        /// timeout included, is logged and not returned to the caller.
        /// </summary>
        public async void UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response)
        {
            // The UI caller gets control back at the first await, and any failure ends in the
            // error log.
            await SafeInvokeAndLog("UpdateAddMetadata", detailUuids, response);
        }


        /// <summary>
        /// A timeout is expected and silently ignored, while any other failure, including a failed
        /// reconnection, is logged. Nothing reaches the caller because the method is async void.
        /// </summary>
        public async void StartThread()
        {
            try
            {
                await SafeInvoke("StartThread");
            }
            catch (TimeoutException)
            {
                // La firma del método Hub es fire-and-forget (Task no void), la conexión no confirmará su terminación
                // No loggear nada para evitar ruido
            }
            catch (Exception ex)
            {
                // Atrapar excepción real y loggearla
                var realException = ex;
                IxreNex.Logger.Logger.WriteLog(IxreNex.Logger.LoggerType.Error, $"StartThread fire-and-forget falló: {realException.Message}", System.Reflection.MethodBase.GetCurrentMethod(), realException);
            }
        }

        /// <summary>
        /// Llama al método ModificaMetadata en el servidor (Hub).
        /// </summary>
        public async void ModificaMetadata(Guid CompanyGuid, Guid? DocAdd, DownloadReqDocument DocDat)
        {
            // The nullable DocAdd is sent as given, null included. As an async void method,
            // failures here are only logged.
            await SafeInvokeAndLog("ModificaMetadata", CompanyGuid, DocAdd, DocDat);
        }



        /// <summary>
        /// Modifica metadatos de múltiples documentos a la vez en una sola llamada al servidor (Hub).
        /// </summary>
        public async void ModificaMetadataMasivo(Guid CompanyGuid, List<Guid> Docs, DownloadReqDocument DocDat)
        {
            // The whole list travels in one hub invocation, so a single timeout or failure covers
            // every document in it and is logged once.
            await SafeInvokeAndLog("ModificaMetadataMasivo", CompanyGuid, Docs, DocDat);
        }

        /// <summary>
        /// Ping al servidor Hub para mantener la conexion activa y evitar el keepalive timeout.
        /// </summary>
        public async Task Ping()
        {
            // Unlike the async void methods, a failure or timeout here reaches the awaiting
            // caller.
            await SafeInvoke("Ping");

            // This line runs only after the hub call finishes without error.
            System.Console.WriteLine("Invoke Ping DownloadServiceProxy");
        }

    }
}
