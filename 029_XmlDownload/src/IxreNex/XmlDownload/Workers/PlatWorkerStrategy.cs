using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Fiel;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common.Logging;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Workers
{
    /// <summary>
    /// Strategy para el worker WSPLAT (descargas vía Plataforma).
    /// Tiene su propia lógica de enabled, delay y ejecución.
    /// </summary>
    public class PlatWorkerStrategy : IWorkerStrategy
    {
        private readonly WsPlatDictionary _dictionary;
        private readonly Orchestrator _orchestrator;
        private readonly GlobalParameters _parameters;

        // Se consulta para saber si un request de Plataforma sigue registrado.
        private readonly IxreNex.Abstractions.Orchestrator.IPlatformPollingCoordinator _pollingCoordinator;
        private readonly IxreNex.Abstractions.Orchestrator.IChannelReservationRegistry _reservationRegistry;

        // Tracking de circuit breaker por RFC.
        // Thread-safe porque se accede desde múltiples threads del WorkerManager.
        // Clave = RFC del contribuyente. Valores = contador y timestamp.
        private static readonly ConcurrentDictionary<string, int> _consecutiveErrorsByRfc = new ConcurrentDictionary<string, int>();
        private static readonly ConcurrentDictionary<string, DateTime> _backoffUntilByRfc = new ConcurrentDictionary<string, DateTime>();
        private static readonly ConcurrentDictionary<string, DateTime> _circuitOpenedAtByRfc = new ConcurrentDictionary<string, DateTime>();

        // Umbral a partir del cual se activa el backoff exponencial.
        private const int ERRORS_BEFORE_BACKOFF = 5;

        // Tope máximo del backoff para no bloquear indefinidamente.
        private const int MAX_BACKOFF_SECONDS = 300;

        // Intentos de recuperación por paquete.
        private static readonly ConcurrentDictionary<int, int> _recoveryAttempts = new ConcurrentDictionary<int, int>();

        /// <summary>
        /// Calcula el backoff exponencial en segundos a partir del contador de errores.
        /// Fórmula: min(2^min(N - 5, 8), 300).
        /// </summary>
        /// <param name="errCount">Errores consecutivos actuales (1-based).</param>
        /// <returns>Segundos de backoff a aplicar.</returns>
        internal static int ComputeBackoffSeconds(int errCount)
        {
            // Below the threshold no back-off applies. Counts of 1 to 4 return 0, so only the
            // fifth consecutive error and later ones delay the RFC.
            if (errCount < ERRORS_BEFORE_BACKOFF)
                return 0;

            // The exponent starts at 0 on the fifth error and stops growing at 8. For example, 5
            // errors gives 2^0 = 1 s, 6 gives 2 s, 9 gives 16 s, and 13 or more gives 2^8 = 256 s.
            int exp = Math.Min(errCount - ERRORS_BEFORE_BACKOFF, 8);
            return Math.Min((int)Math.Pow(2, exp), MAX_BACKOFF_SECONDS);
        }

        /// <summary>
        /// The check is strict, so a back-off ending exactly at `now` is already over.
        /// </summary>
        internal static bool IsInBackoff(DateTime backoffUntil, DateTime now)
            => backoffUntil > now;

        /// <summary>Expone reset para integration tests sin concurrencia.</summary>
        internal static void ResetCircuitBreaker()
        {
            _consecutiveErrorsByRfc.Clear();
            _backoffUntilByRfc.Clear();
            _circuitOpenedAtByRfc.Clear();
        }

        // Expone para integration test
        internal static int GetConsecutiveErrorsForTest(string rfc)
        {
            // A null RFC maps to the empty-string key, the same way the register methods map it,
            // so test reads match what production wrote.
            return _consecutiveErrorsByRfc.TryGetValue(rfc ?? string.Empty, out int v) ? v : 0;
        }

        // Expone para integration test
        internal static void SetConsecutiveErrorsForTest(string rfc, int value)
        {
            _consecutiveErrorsByRfc[rfc ?? string.Empty] = value;
        }

        /// <summary>
        /// Límite de reintentos de recuperación para DOWNLOADED-sin-XML.
        /// Configurado por PlatMaxRecoveryAttempts (default 5).
        /// Después del límite, el folder queda abandonado.
        /// </summary>
        internal static int GetMaxRecoveryAttempts()
        {
            int val;
            // A missing, non-numeric, zero or negative setting all fall back to 5. This keeps the
            // limit at one attempt or more.
            if (!int.TryParse(ConfigurationManager.AppSettings["PlatMaxRecoveryAttempts"], out val) || val <= 0)
                val = 5; // default
            return val;
        }

        /// <summary>
        /// With max 5, attempts 0 to 4 may retry and the fifth reached count stops recovery.
        /// </summary>
        internal static bool RecoveryLimitReached(int currentAttempts, int maxAttempts)
            => currentAttempts >= maxAttempts;

        internal static void ResetRecoveryAttempts(int packageId)
        {
            int _;
            _recoveryAttempts.TryRemove(packageId, out _);
        }

        public PlatWorkerStrategy(
            WsPlatDictionary dictionary,
            Orchestrator orchestrator,
            GlobalParameters parameters,
            IxreNex.Abstractions.Orchestrator.IPlatformPollingCoordinator pollingCoordinator = null,
            IxreNex.Abstractions.Orchestrator.IChannelReservationRegistry reservationRegistry = null)
        {
            // The dictionary, orchestrator and parameters are required. The polling coordinator
            // and reservation registry may be null, and stale cleanup then skips every entry.
            _dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            _orchestrator = orchestrator ?? throw new ArgumentNullException(nameof(orchestrator));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _pollingCoordinator = pollingCoordinator;
            _reservationRegistry = reservationRegistry;
        }

        public string WorkerName => "WSPLAT";

        public bool IsEnabled(GlobalParameters parameters)
        {
            // FASE 6 PCO: cuando PlatformPollingCoordinator está habilitado,
            // PlataformaCaptureResponse ya NO debe hacer nada — el coordinador
            // procesa PKG_WSPLAT en exclusiva (un slot global por auto).
            //
            // FASE 6.2: SIEMPRE retornar false para PlataformaCaptureResponse.
            // El path alternativo tenía el bug double-free (rate_limit + App_Code)
            // y ya no se usa. Solo el coordinador maneja PKG_WSPLAT ahora.
            return false;
        }

        /// <summary>
        /// Puede tomar el paquete mientras no lo esté trabajando ya.
        /// </summary>
        public Task<bool> CanContributeAsync(ServiceKey key, DownloadReqPackage package, DownloadRequest request)
        {
            return Task.FromResult(!IsAlreadyProcessing(key));
        }

        /// <summary>
        /// Toma un paquete del buffer: si la estrategia está habilitada y puede contribuir, lo delega.
        /// </summary>
        public async Task ProcessPendingAsync(PackageWorkItem item, GlobalParameters parameters)
        {
            if (item?.Package == null || !IsEnabled(parameters))
                return;
            if (!await CanContributeAsync(item.Key, item.Package, item.Request))
                return;
            await ExecuteAsync(item.Key, item.Request, item.Package, item.CfdiParam, CancellationToken.None);
        }

        public bool IsAlreadyProcessing(ServiceKey key)
        {
            // A null or empty key is reported as not processing. This also keeps the dictionary
            // lookup from getting a null key.
            if (key == null || string.IsNullOrEmpty(key.Key))
                return false;

            // The sweep runs before the lookup so that an orphaned entry whose TTL has expired
            // does not keep blocking new work under the same key.
            CleanupStaleServices();

            var exists = _dictionary.ContainsKey(key.Key);
            if (exists)
                _serviceFirstSeen.TryAdd(key.Key, DateTime.UtcNow);
            return exists;
        }

        // ---------------------------------------------------------------
        // WsPlatDictionary cleanup (stale WsPlatService entries)
        // ---------------------------------------------------------------
        // Un servicio Plat queda huérfano en el diccionario cuando el flujo
        // aborta antes de que IsDownloaded se dispare; el auto-cleanup del
        // path normal no lo alcanza.
        //
        // Solo limpiamos services cuyos requests ya no están registrados en el
        // PlatformPollingCoordinator Y cuya antigüedad excede el TTL
        // (GetPlatSvcTtlMs).
        private static DateTime _ultimaLimpiezaStale = DateTime.MinValue;
        private static readonly object _cleanupLock = new object();
        private static readonly ConcurrentDictionary<string, DateTime> _serviceFirstSeen =
            new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// These helpers take the same lock as the sweep so that tests cannot interleave with a
        /// running cleanup.
        /// </summary>
        internal static void ResetStaleTracking() { lock (_cleanupLock) { _serviceFirstSeen.Clear(); _ultimaLimpiezaStale = DateTime.MinValue; } }
        internal static void SetLastCleanupTime(DateTime utc) { lock (_cleanupLock) { _ultimaLimpiezaStale = utc; } }
        internal static void SetServiceFirstSeen(string key, DateTime utc) { lock (_cleanupLock) { _serviceFirstSeen[key] = utc; } }

        /// <summary>
        /// Cierra los services Plat huérfanos en el diccionario cuyo TTL ya venció.
        /// Throttle: máx 1 corrida/min para que el diccionario no se barra tras
        /// cada Start de request y los locks no se monopolicen.
        /// </summary>
        private void CleanupStaleServices()
        {
            // Throttle fuera del lock para fast-path; re-check dentro por race.
            if ((DateTime.UtcNow - _ultimaLimpiezaStale).TotalSeconds < 60) return;

            lock (_cleanupLock)
            {
                // This is the check repeated under the lock. Two threads can both pass the
                // unlocked check, and only the first one may sweep within the minute.
                if ((DateTime.UtcNow - _ultimaLimpiezaStale).TotalSeconds < 60) return;
                // The timestamp is set before the sweep starts, so a sweep that throws still
                // counts toward the one-minute throttle.
                _ultimaLimpiezaStale = DateTime.UtcNow;

                // For example, with PlatPollTimeoutMs unset and no parameter value, the TTL is
                // 180000 + 120000 = 300000 ms, which is 5 minutes.
                var ttlMs = GetPlatSvcTtlMs(); // computado UNA vez por sweep
                var ahora = DateTime.UtcNow;
                int cleanedCount = 0;
                foreach (var kv in _dictionary)
                {
                    var svcKey = kv.Key;
                    var svc = kv.Value;
                    var reqId = svc?.Package?.PlatformRequestId;
                    // Entries without a platform request id are never swept here.
                    if (string.IsNullOrEmpty(reqId)) continue;
                    Guid reqGuid;
                    // Without a coordinator, or with an id that is not a GUID, registration cannot
                    // be verified, so the entry is left alone.
                    if (_pollingCoordinator == null || !Guid.TryParse(reqId, out reqGuid)) continue;
                    // A request still registered with the coordinator is in use, whatever its age.
                    var sigueRegistrado = _pollingCoordinator.IsRegistered(reqGuid);
                    if (sigueRegistrado) continue;
                    DateTime first;
                    if (!_serviceFirstSeen.TryGetValue(svcKey, out first))
                    {
                        // Primera vez que se ve la Key: se empieza a rastrear su antigüedad.
                        _serviceFirstSeen.TryAdd(svcKey, ahora);
                        // The first sighting only starts the clock. Removal can happen at the
                        // earliest on a later sweep, at least one minute later and only after the
                        // TTL.
                        continue;
                    }
                    var ttl = ahora - first;
                    if (ttl.TotalMilliseconds <= ttlMs) continue; // todavía dentro del TTL
                    // TryRemove tolerates a concurrent removal by the normal completion path. Only
                    // the thread that actually removes the entry counts and logs it.
                    if (_dictionary.TryRemove(svcKey, out var removed))
                    {
                        cleanedCount++;
                        DateTime removedFirst;
                        _serviceFirstSeen.TryRemove(svcKey, out removedFirst);
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.INFO, "RECOVERY", "0",
                            $"PLAT_SVC_STALE Key={svcKey} Age={(ahora - first).TotalMinutes:F1}min PlatformRequestId={reqId}");
                    }
                }
                // Limpiar _serviceFirstSeen de keys no presentes en _dictionary.
                foreach (var seenKey in _serviceFirstSeen.Keys)
                {
                    // This drops age records of keys that left the dictionary by other paths.
                    // Otherwise a key reused later would inherit an old first-seen time and be
                    // swept early.
                    if (!_dictionary.ContainsKey(seenKey))
                    {
                        DateTime _;
                        _serviceFirstSeen.TryRemove(seenKey, out _);
                    }
                }
            }
        }

        /// <summary>
        /// TTL de los services Plat: timeoutMs + 120 s de margen de teardown.
        /// </summary>
        private long GetPlatSvcTtlMs()
        {
            var pollTimeoutStr = ConfigurationManager.AppSettings["PlatPollTimeoutMs"];
            long pollTimeoutMs;
            // The AppSettings value wins when it is a positive long. Otherwise the positive
            // GlobalParameters value is used, then 180000 ms. Every branch adds 120 s for
            // teardown.
            if (!string.IsNullOrEmpty(pollTimeoutStr) && long.TryParse(pollTimeoutStr, out pollTimeoutMs) && pollTimeoutMs > 0)
                return pollTimeoutMs + 120000;
            var fallbackMs = (_parameters != null && _parameters.PlatPollTimeoutMs > 0)
                ? (long)_parameters.PlatPollTimeoutMs
                : 180000L;
            return fallbackMs + 120000;
        }

        public async Task ExecuteAsync(
            ServiceKey key,
            DownloadRequest request,
            DownloadReqPackage package,
            CfdiDownloadParameter cfdiParam,
            CancellationToken ct)
        {
            try
            {
                await _orchestrator.Plataforma_ReviewCFDIPackage(key, request, package, cfdiParam);
                // Success resets the counter only after the review finished without throwing.
                RegisterCircuitSuccess(request?.Rfc ?? string.Empty, request, package);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general catch, so shutdown never counts as
                // an RFC error.
                throw;
            }
            catch (FielInvalidaException fiel)
            {
                // RegisterCircuitError ignores this exception type. Invalid credentials do not
                // feed the back-off counter.
                RegisterCircuitError(request?.Rfc ?? string.Empty, fiel, request, package);
                throw;
            }
            catch (Exception ex)
            {
                RegisterCircuitError(request?.Rfc ?? string.Empty, ex, request, package);
                throw;
            }
        }

        // ---------------------------------------------------------
        // Circuit breaker
        // ---------------------------------------------------------

        internal static void RegisterCircuitSuccess(string rfc, DownloadRequest request = null, DownloadReqPackage package = null)
        {
            var safeRfc = rfc ?? string.Empty;
            // The entry is removed rather than set to 0. A success with no prior errors leaves the
            // back-off and opened-at maps untouched.
            if (_consecutiveErrorsByRfc.TryRemove(safeRfc, out var prevErrs) && prevErrs > 0)
            {
                _backoffUntilByRfc.TryRemove(safeRfc, out _);
                _circuitOpenedAtByRfc.TryRemove(safeRfc, out var openedAt);
                // The closing message is logged only if the circuit had actually opened, meaning
                // the threshold was reached.
                if (prevErrs >= ERRORS_BEFORE_BACKOFF && request != null && package != null)
                {
                    // A missing opened-at time reports 0 s instead of the time elapsed since
                    // DateTime.MinValue.
                    var openedSeconds = openedAt == default ? 0 : (DateTime.Now - openedAt).TotalSeconds;
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.INFO, request.Rfc, package.Id.ToString(),
                        $"PLAT_CIRCUIT_CLOSED RFC={safeRfc} recuperado tras {prevErrs} errores. Circuit abierto por {openedSeconds:F0}s");
                }
            }
        }

        internal static int RegisterCircuitError(string rfc, Exception ex, DownloadRequest request = null, DownloadReqPackage package = null)
        {
            var safeRfc = rfc ?? string.Empty;
            if (ex is FielInvalidaException)
                return GetConsecutiveErrorsForTest(safeRfc);

            // AddOrUpdate makes the increment atomic across worker threads. The first error yields
            // 1.
            var errCount = _consecutiveErrorsByRfc.AddOrUpdate(safeRfc, 1, (_, prev) => prev + 1);

            if (errCount >= ERRORS_BEFORE_BACKOFF)
            {
                var backoffSec = ComputeBackoffSeconds(errCount);
                // Each error from the threshold onward replaces the deadline. The window restarts
                // from now with a longer delay.
                _backoffUntilByRfc[safeRfc] = DateTime.Now.AddSeconds(backoffSec);
                // The opened-at time is recorded only when the count crosses the threshold. Later
                // errors keep the original value, so the closing log reports the full open
                // duration.
                if (errCount == ERRORS_BEFORE_BACKOFF)
                    _circuitOpenedAtByRfc[safeRfc] = DateTime.Now;

                if (request != null && package != null)
                {
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.WARN, request.Rfc, package.Id.ToString(),
                        $"PLAT_CIRCUIT_OPEN RFC={safeRfc} Errores:{errCount} Backoff:{backoffSec}s Hasta:{_backoffUntilByRfc[safeRfc]:HH:mm:ss}");
                }
            }
            return errCount;
        }

        private void LogSkip(DownloadRequest request, DownloadReqPackage package, string motivo)
        {
            // The method returns before building the message when WSPLAT logging is off.
            if (!WorkerLogger.Instance.IsEnabled(WorkerName))
                return;
            WorkerLogger.Instance.WsPlat(WorkerLogLevel.DEBUG,
                request?.Rfc ?? "?", package.Id.ToString(),
                $"PLAT_SKIP PKG:{package.Id} Motivo={motivo} RequestId={(package.PlatformRequestId ?? "<null>")}");
        }

        /// <summary>
        /// Intervalo entre iteraciones del ciclo de polling.
        /// Usa PlatWorkerIntervalMs si es positivo; de lo contrario, usa QueueWaitTime.
        /// </summary>
        public TimeSpan Interval
        {
            get
            {
                // A positive PlatWorkerIntervalMs overrides QueueWaitTime. Zero or negative means
                // the shared queue wait is used.
                var delay = _parameters.PlatWorkerIntervalMs > 0
                    ? _parameters.PlatWorkerIntervalMs
                    : _parameters.QueueWaitTime;
                return TimeSpan.FromMilliseconds(delay);
            }
        }
    }
}
