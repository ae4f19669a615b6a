using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Fiel;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDowload.SAT.Domain;
using IxreNex.XmlDownload.Services;

namespace IxreNex.XmlDownload.Workers
{
    /// <summary>
    /// Estrategia del canal de servicios web del SAT: delega cada paquete a la revisión de
    /// metadata del orquestador, salvo que el circuito de su RFC esté abierto. Un error cuenta
    /// para el circuito del RFC y como voto del canal WsSat en el consenso de la FIEL.
    /// </summary>
    internal class SatWorkerStrategy : IWorkerStrategy
    {
        private readonly WsSatDictionary _dictionary;
        private readonly Orchestrator _orchestrator;
        private readonly GlobalParameters _parameters;
        private readonly RfcCircuitBreaker _circuitBreaker;
        private readonly FielConsensusTracker _fielTracker;
        private readonly ConcurrentDictionary<string, byte> _inflightKeys = new ConcurrentDictionary<string, byte>();

        public SatWorkerStrategy(WsSatDictionary dictionary, Orchestrator orchestrator, GlobalParameters parameters, RfcCircuitBreaker circuitBreaker, FielConsensusTracker fielTracker)
        {
            _dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            _orchestrator = orchestrator ?? throw new ArgumentNullException(nameof(orchestrator));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            // Both of these may be null. Without a breaker every RFC may be attempted, and without
            // a tracker no FIEL votes are cast.
            _circuitBreaker = circuitBreaker;
            _fielTracker = fielTracker;
        }

        public string WorkerName => "WSSAT";

        /// <summary>
        /// QueueWaitTime is in milliseconds. A value of 100 or less falls back to one minute, so 50
        /// gives 60000 ms and 250 gives 250 ms.
        /// </summary>
        public TimeSpan Interval => TimeSpan.FromMilliseconds(_parameters.QueueWaitTime > 100 ? _parameters.QueueWaitTime : 60000);

        /// <summary>
        /// parameters is checked only for null. The on/off switch comes from DownloadConfiguration.
        /// </summary>
        public bool IsEnabled(GlobalParameters parameters) => parameters != null && DownloadConfiguration.WsSatEnabled;

        public bool IsAlreadyProcessing(ServiceKey key)
        {
            if (key == null || string.IsNullOrEmpty(key.Key))
                return false;
            // A key counts as busy if it is in the shared dictionary or is running in this
            // strategy.
            return _dictionary.ContainsKey(key.Key) || _inflightKeys.ContainsKey(key.Key);
        }

        public Task<bool> CanContributeAsync(ServiceKey key, DownloadReqPackage package, DownloadRequest request)
        {
            if (IsAlreadyProcessing(key))
                return Task.FromResult(false);
            // A request without an RFC is checked against the breaker under the empty string.
            return Task.FromResult(_circuitBreaker == null || _circuitBreaker.CanAttempt(request?.Rfc ?? string.Empty));
        }

        public async Task ProcessPendingAsync(PackageWorkItem item, GlobalParameters parameters)
        {
            if (item?.Package == null || !IsEnabled(parameters))
                return;
            if (!await CanContributeAsync(item.Key, item.Package, item.Request))
                return;
            await ExecuteAsync(item.Key, item.Request, item.Package, item.CfdiParam, CancellationToken.None);
        }

        public async Task ExecuteAsync(ServiceKey key, DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter cfdiParam, CancellationToken ct)
        {
            // TryAdd lets only one run per key proceed at a time, and later callers return
            // silently. ExecuteAsync itself does not consult the circuit breaker.
            if (key == null || !_inflightKeys.TryAdd(key.Key, 0))
                return;
            var rfc = request?.Rfc ?? string.Empty;
            try
            {
                await _orchestrator.ServicioSAT_ReviewMetadataSATPackage(key, request, package, cfdiParam);
                _circuitBreaker?.ReportSuccess(rfc);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without counting as a failure. The finally block still
                // frees the key.
                throw;
            }
            catch (FielInvalidaException ex)
            {
                // An invalid FIEL counts against the RFC's circuit, and also as a WsSat vote in
                // the FIEL consensus, but only when there is a request to name the company.
                _circuitBreaker?.ReportFailure(rfc, ex.Message);
                if (request != null)
                    _fielTracker?.ReportFielError(request.GuidCompany, "WsSat", rfc);
                ExceptionManager.ManageException(ex, $"SatWorkerStrategy RFC:{rfc} Pkg:{package?.Id}", "");
            }
            catch (Exception ex)
            {
                // Other errors count only against the circuit. They are logged and swallowed, so
                // the worker loop continues.
                _circuitBreaker?.ReportFailure(rfc, ex.Message);
                ExceptionManager.ManageException(ex, $"SatWorkerStrategy RFC:{rfc} Pkg:{package?.Id}", "");
            }
            finally
            {
                // The key is freed in finally so that no outcome leaves it blocked for later runs.
                _inflightKeys.TryRemove(key.Key, out _);
            }
        }
    }
}
