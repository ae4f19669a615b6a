using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Workers
{
    /// <summary>
    /// Estrategia de worker para descargas de scraping
    /// </summary>
    public class ScrapingWorkerStrategy : IWorkerStrategy
    {
        private readonly ScrapingDictionary _dictionary;
        private readonly Orchestrator _orchestrator;
        private readonly GlobalParameters _parameters;

        // Deduplicación: rastrea keys ya despachadas para evitar duplicados en _dictionary e _inflightKeys.
        // El TTL se mide contra el momento en que se agregó la key (despacho exitoso).
        private readonly ConcurrentDictionary<string, DateTime> _inflightKeys;
        /// <summary>
        /// Cleanup runs at most once a minute, so a key can stay up to about 6 minutes before it is
        /// freed.
        /// </summary>
        private static readonly TimeSpan _inflightTtl = TimeSpan.FromMinutes(5);
        private DateTime _ultimaLimpiezaInflight = DateTime.MinValue;

        // Control de re-inicialización del browser.
        private DateTime _ultimoIntentoReInit = DateTime.MinValue;
        private static readonly TimeSpan _reInitCooldown = TimeSpan.FromSeconds(30);

        /// <summary>
        /// These counters are changed with Interlocked because continuations run on pool threads.
        /// </summary>
        private int _totalLanzados = 0;
        private int _totalDescartadosDup = 0;
        private int _totalCompletados = 0;
        private int _totalFallidos = 0;

        // ===== VÁLVULA DE PRESIÓN ADAPTATIVA =====
        // Reduce workers automáticamente cuando el sitio SAT esta bajo presion
        // Se restaura cuando la tasa de éxito mejora — no impacta flujo normal
        private volatile float _pressureValveFactor = 1f;
        private DateTime _lastPressureCheck = DateTime.MinValue;

        private const double PRESSURE_LOGIN_THRESHOLD  = 20.0;   // Login bajo 20% = sitio bajo presión
        private const double PRESSURE_RECOVERY_THRESHOLD = 85.0; // Login sobre 85% = normalidad restaurada
        private const int    PRESSURE_MIN_SAMPLES      = 20;     // Necesita al menos 20 intentos de login antes de evaluar
        private const float  PRESSURE_REDUCTION_FACTOR = 0.7f;   // Reducir a 70% al activar válvula
        private DateTime _ultimoReporte = DateTime.MinValue;

        private int _consecutiveLowRateChecks = 0;
        private PressureLevel _currentPressureLevel = PressureLevel.None;

        private const double PRESSURE_L2_THRESHOLD         = 5.0;
        private const int    PRESSURE_L2_MIN_CONSECUTIVE   = 2;
        private const int    PRESSURE_L2_MIN_WORKERS       = 1;
        private const int    PRESSURE_L2_MAX_WORKERS       = 2;

        private enum PressureLevel { None, L1, L2 }

        // ===== RFC GATE — Control de concurrencia por RFC fiscal =====
        // Limita el número de RFCs distintos con sesiones activas a la vez.
        // Slots huérfanos se liberan por timeout configurable.
        private readonly ConcurrentDictionary<string, RfcSlotInfo> _rfcSlots
            = new ConcurrentDictionary<string, RfcSlotInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly object _rfcSlotLock = new object();
        private DateTime _ultimoReporteRfcGate = DateTime.MinValue;
        private int _rfcGateRechazos = 0;

        // Guard contra rebotes inmediatos: tras un EARLY_RETURN (sesión que abortó rápido ya sea por
        // duplicado FIX-DUP o por browser no listo), bloqueamos brevemente el re-encolado del mismo
        // RFC para no saturar el worker con paquetes que acaban de fallar.
        private readonly ConcurrentDictionary<string, DateTime> _rfcEarlyReturnCooldown
            = new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private const int RFC_EARLY_RETURN_COOLDOWN_SECONDS = 5;

        /// <summary>
        /// Información de un slot de RFC en uso.
        /// </summary>
        private sealed class RfcSlotInfo
        {
            public DateTime Desde { get; set; }
            public int Workers { get; set; }
        }

        // ===== CONCURRENCY THROTTLE POR PRESIÓN DE RECURSOS =====
        // Reduce dinámicamente el máximo de sesiones RFC concurrentes cuando el proceso tiene
        // presión de memoria. Se evalúa en TryAcquireRfcSlot (rápido, sin I/O).
        // Umbral: ≥2.5GB → reduce 30% slots.
        // La válvula se restaura cuando la presión desciende por debajo del umbral.
        private const long RFC_GATE_MEMORY_THRESHOLD = 2_500_000_000L; // 2.5 GB umbral principal
        private volatile int _effectiveMaxSessions = 0;                  // 0 = no inicializado

        // ===== CONSTRUCTOR =====
        public ScrapingWorkerStrategy(
            ScrapingDictionary dictionary,
            Orchestrator orchestrator,
            GlobalParameters parameters)
        {
            _dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            _orchestrator = orchestrator ?? throw new ArgumentNullException(nameof(orchestrator));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));

            _inflightKeys = new ConcurrentDictionary<string, DateTime>();
        }

        // ===== IMPLEMENTACIÓN DE IWorkerStrategy =====
        public string WorkerName => "SCRAPING";

        public bool IsEnabled(GlobalParameters parameters)
        {
            if (parameters is null)
                return false;

            // The worker runs only when ScrapingCaptureResponse is set. A null parameter set
            // disables it.
            return parameters.ScrapingCaptureResponse;
        }

        public TimeSpan Interval
        {
            get
            {
                // Values of 100 ms or less fall back to QueueWaitTime.
                return TimeSpan.FromMilliseconds(
                    _parameters.ScrapingWorkerIntervalMs > 100
                        ? _parameters.ScrapingWorkerIntervalMs
                        : _parameters.QueueWaitTime);
            }
        }

        // ===== GESTIÓN DE CONCURRENCIA =====
        /// <summary>
        /// Devuelve el máximo de workers, aplicando la válvula de presión.
        /// Cuando la válvula está activa, el máximo se reduce automáticamente
        /// para no saturar al portal SAT cuando esta bajo presion.
        /// </summary>
        private int GetEffectiveMaxWorkers()
        {
            int baseMax = _parameters.MaxScrapingWorkers;
            if (baseMax <= 0)
                return 30; // fallback seguro

            // Evaluar presión cada 30 segundos (evita sobrecarga de evaluación)
            if ((DateTime.Now - _lastPressureCheck).TotalSeconds >= 30)
            {
                _lastPressureCheck = DateTime.Now;
                EvaluatePressureValve();
            }

            // The pressure factor scales the configured maximum, but never below 5. With
            // MaxScrapingWorkers 30 and the L1 factor 0.7, the result is 21. Under L2 with 40
            // configured, the factor is 2/40 = 0.05, giving 40 × 0.05 = 2, which is raised to 5.
            int effective = (int)(baseMax * _pressureValveFactor);
            return Math.Max(5, effective); // Minimo absoluto 5 workers
        }

        /// <summary>
        /// Evalúa la tasa de éxito de login y ajusta el factor de presión automáticamente.
        /// </summary>
        private void EvaluatePressureValve()
        {
            // Until the login counter reaches 20 attempts, the factor is left as it is. After a
            // restart this means full capacity.
            if (ScrapingDownloadService.LoginTotalAttempts < PRESSURE_MIN_SAMPLES)
                return; // No hay suficientes datos aún

            double loginTasa = ScrapingDownloadService.LoginSuccessRate;

            // Recuperación completa: tasa alta → 100% workers
            if (loginTasa >= PRESSURE_RECOVERY_THRESHOLD)
            {
                if (_currentPressureLevel != PressureLevel.None)
                {
                    _pressureValveFactor = 1f;
                    _currentPressureLevel = PressureLevel.None;
                    _consecutiveLowRateChecks = 0;
                    if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                        WorkerLogger.Instance.Infrastructure("SCRAP", "PRESSURE_VALVE",
                            $"RESTAURADA | Tasa:{loginTasa:F0}% >= {PRESSURE_RECOVERY_THRESHOLD}% | MaxWorkers restaurado a {_parameters.MaxScrapingWorkers}");
                }
                return;
            }

            // Escalation check BEFORE normal recovery (L2 logic overrides L1)
            if (loginTasa < PRESSURE_L2_THRESHOLD)
            {
                _consecutiveLowRateChecks++;
                // The consecutive counter is reset only on full recovery or on a transition to L1.
                // Since evaluations run at least 30 seconds apart, escalating to L2 takes at least
                // two evaluations, about 60 seconds of a rate below 5%.
                if (_consecutiveLowRateChecks >= PRESSURE_L2_MIN_CONSECUTIVE
                    && _currentPressureLevel != PressureLevel.L2)
                {
                    int baseMaxL2 = _parameters.MaxScrapingWorkers;
                    // The L2 factor is chosen so that the base count times the factor equals
                    // PRESSURE_L2_MAX_WORKERS. For example, 2/40 = 0.05. GetEffectiveMaxWorkers
                    // and the log text below still apply the floor of 5.
                    float absoluteFloorFactor = (float)PRESSURE_L2_MAX_WORKERS / baseMaxL2;
                    _pressureValveFactor = Math.Max(1f / baseMaxL2, absoluteFloorFactor);
                    _currentPressureLevel = PressureLevel.L2;
                    string l2MaxWorkersStr = Math.Max(5, (int)(baseMaxL2 * _pressureValveFactor)).ToString();
                    if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                        WorkerLogger.Instance.Infrastructure("SCRAP", "PRESSURE_VALVE",
                            $"ESCALADA_L2 | Tasa:{loginTasa:F1}% < {PRESSURE_L2_THRESHOLD}% x{_consecutiveLowRateChecks} eval | MaxWorkers:{_parameters.MaxScrapingWorkers}→{l2MaxWorkersStr}");
                }
                return;
            }

            // La tasa ya no es crítica: bajar de L2 a L1
            if (_currentPressureLevel == PressureLevel.L2)
            {
                _pressureValveFactor = PRESSURE_REDUCTION_FACTOR;
                _currentPressureLevel = PressureLevel.L1;
                _consecutiveLowRateChecks = 0;
                int l1MaxWorkers = (int)(_parameters.MaxScrapingWorkers * PRESSURE_REDUCTION_FACTOR);
                if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                    WorkerLogger.Instance.Infrastructure("SCRAP", "PRESSURE_VALVE",
                        $"DESESCALADA_L2_A_L1 | Tasa:{loginTasa:F1}% | MaxWorkers→{l1MaxWorkers}");
                return;
            }

            // Reducir workers si la tasa es baja (L1)
            if (loginTasa < PRESSURE_LOGIN_THRESHOLD && _currentPressureLevel == PressureLevel.None)
            {
                _pressureValveFactor = PRESSURE_REDUCTION_FACTOR;
                _currentPressureLevel = PressureLevel.L1;
                _consecutiveLowRateChecks = 0;
                int prevMaxWorkers = _parameters.MaxScrapingWorkers;
                int currentMaxWorkers = (int)(_parameters.MaxScrapingWorkers * PRESSURE_REDUCTION_FACTOR);
                if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                    WorkerLogger.Instance.Infrastructure("SCRAP", "PRESSURE_VALVE",
                        $"ACTIVADA | Tasa:{loginTasa:F0}% < {PRESSURE_LOGIN_THRESHOLD}% | MaxWorkers:{prevMaxWorkers}→{currentMaxWorkers}");
            }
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

        /// <summary>
        /// Verifica si un paquete ya fue despachado por la estrategia.
        /// Solo consulta _dictionary e _inflightKeys.
        /// </summary>
        public bool IsAlreadyProcessing(ServiceKey key)
        {
            // A null or empty key is never reported as busy.
            if (key is null || string.IsNullOrEmpty(key.Key))
                return false;

            CleanupExpiredInflightKeys();

            // Si aún está en _dictionary, sigue en cola esperando worker
            if (_dictionary.ContainsKey(key.Key))
                return true;

            // Si ya fue despachado (está en _inflightKeys), no re-agregar
            return _inflightKeys.ContainsKey(key.Key);
        }

        /// <summary>
        /// Expone el conjunto de claves actualmente en vuelo (despachadas y aún no completadas).
        /// </summary>
        internal ICollection<string> GetInflightKeys()
        {
            return _inflightKeys.Keys;
        }

        /// <summary>
        /// Expira keys que llevan más del TTL permitido en _inflightKeys.
        /// </summary>
        private void CleanupExpiredInflightKeys()
        {
            // Rate-limit: no limpiar más de una vez por minuto
            if ((DateTime.Now - _ultimaLimpiezaInflight).TotalSeconds < 60)
                return;

            _ultimaLimpiezaInflight = DateTime.Now;
            var ahora = DateTime.Now;
            var expiradas = 0;

            // Removing entries while enumerating a ConcurrentDictionary is permitted. TryRemove
            // guards against a key that the completion continuation already released.
            foreach (var par in _inflightKeys)
            {
                if (ahora - par.Value > _inflightTtl)
                {
                    if (_inflightKeys.TryRemove(par.Key, out _))
                    {
                        expiradas++;
                        Console.WriteLine(
                            $"{DateTime.Now:HH:mm:ss} [SCRAPING] TTL expirado — key liberada: {par.Key} " +
                            $"(edad: {(ahora - par.Value).TotalMinutes:F1} min)");
                    }
                }
            }

            if (expiradas > 0)
                WorkerLogger.Instance.Scraping(WorkerLogLevel.Warning, "RECOVERY", "0",
                    $"[TTL-CLEANUP] {expiradas} keys expiradas liberadas de _inflightKeys. Restantes: {_inflightKeys.Count}");

            // Limpiar slots huérfanos (paquete aborted sin liberar slot)
            CheckRfcSlotTimeout();
        }

        // ===== RFC GATE — Control de concurrencia por RFC fiscal =====

        /// <summary>
        /// Intenta adquirir un slot para el RFC dado.
        /// Si el RFC ya tiene un slot, suma un worker a ese slot.
        /// Si no, crea un slot nuevo mientras el total de RFCs no alcance el máximo; si lo alcanzó, rechaza.
        /// </summary>
        private bool TryAcquireRfcSlot(string rfc)
        {
            if (string.IsNullOrEmpty(rfc))
                return false;

            // Cooldown post-EARLY_RETURN: bloquea rebotes inmediatos
            if (_rfcEarlyReturnCooldown.TryGetValue(rfc, out var expira))
            {
                if (DateTime.Now < expira)
                    return false;
                _rfcEarlyReturnCooldown.TryRemove(rfc, out _);
            }

            // Aplicar throttle por presión de recursos (memoria)
            int maxSesiones = GetEffectiveMaxSessions();

            // Count check and insert happen under one lock, so two callers cannot both take the
            // last free slot.
            lock (_rfcSlotLock)
            {
                // The gate counts distinct RFCs, not sessions. An RFC that already holds a slot
                // always gets another worker added, whatever the maximum is.
                if (_rfcSlots.TryGetValue(rfc, out var existente))
                {
                    // El RFC ya tiene sesiones activas
                    var info = existente;
                    info.Workers++; // adquiere un nuevo "worker" para este RFC
                    return true;
                }

                // Verificar si aún hay slots disponibles (total de RFCs distintos)
                if (_rfcSlots.Count < maxSesiones)
                {
                    _rfcSlots[rfc] = new RfcSlotInfo { Desde = DateTime.Now, Workers = 1 };
                    WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, "RFC_GATE", "0",
                        $"[ACQUIRED] RFC:{rfc} adquirió slot ({_rfcSlots.Count}/{maxSesiones}). Timeout:{_parameters.RfcSessionTimeoutSeconds}s");
                    return true;
                }

                // No hay slots disponibles
                return false;
            }
        }

        /// <summary>
        /// Retorna el máximo de sesiones permitidas con throttling por presión de memoria.
        /// La evaluación de memoria es rápida y no requiere
        /// lanzar procesos externos — apta para evaluar en cada TryAcquireRfcSlot.
        /// </summary>
        private int GetEffectiveMaxSessions()
        {
            int maxBase = _parameters.MaxConcurrentRfcSessions;
            // A configured maximum of 0 or 1 skips memory throttling. With 0, the Count < max test
            // in TryAcquireRfcSlot never passes, so every RFC without an existing slot is
            // rejected.
            if (maxBase <= 1)
                return maxBase;

            // Evaluar presión de memoria solo cada 5s (evitar costo del syscall por cada call)
            long ahora = Environment.TickCount;
            // This measures elapsed milliseconds since the last memory check. Math.Abs makes the
            // large negative gap after TickCount wraps still count as elapsed, so the check is not
            // stalled.
            if (Math.Abs(ahora - _lastGateMemoryCheckTicks) > 5000)
            {
                _lastGateMemoryCheckTicks = ahora;
                try
                {
                    long workingSet = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;

                    if (workingSet > RFC_GATE_MEMORY_THRESHOLD)
                    {
                        // Presión alta: reducir slots al 70%
                        int reducido = Math.Max(2, (int)(maxBase * 0.7));
                        if (_effectiveMaxSessions != reducido)
                        {
                            WorkerLogger.Instance.Scraping(WorkerLogLevel.Warning, "RFC_GATE", "0",
                                $"[THROTTLE_ON] Presión de memoria: {workingSet / 1_048_576}MB > umbral {(RFC_GATE_MEMORY_THRESHOLD / 1_048_576)}MB. " +
                                $"Slots reducidos: {maxBase} → {reducido}");
                        }
                        _effectiveMaxSessions = reducido;
                    }
                    else
                    {
                        if (_effectiveMaxSessions != maxBase && _effectiveMaxSessions > 0)
                        {
                            WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, "RFC_GATE", "0",
                                $"[THROTTLE_OFF] Memoria normalizada: {workingSet / 1_048_576}MB. " +
                                $"Slots restaurados: {_effectiveMaxSessions} → {maxBase}");
                        }
                        _effectiveMaxSessions = maxBase;
                    }
                }
                catch { _effectiveMaxSessions = maxBase; }
            }

            // Sin throttling efectivo si aún no inicializó
            if (_effectiveMaxSessions <= 0)
                return maxBase;

            return _effectiveMaxSessions;
        }

        /// <summary>
        /// Libera el slot de un RFC específico.
        /// Se llama cuando termina una sesión exitosa, EARLY_RETURN o hay error.
        /// Decrementa el contador de workers y estadísticas para observabilidad.
        /// </summary>
        private void ReleaseRfcSlot(string rfc)
        {
            if (string.IsNullOrEmpty(rfc))
                return;

            lock (_rfcSlotLock)
            {
                if (!_rfcSlots.TryGetValue(rfc, out var info))
                    return;

                // Decrementar contador de workers para este RFC
                var slot = info;
                slot.Workers--;

                // The slot is removed only when its last worker leaves. Desde keeps the time the
                // first worker acquired it, so the duration covers the whole time the RFC held a
                // slot.
                if (slot.Workers <= 0)
                {
                    // No hay más sesiones activas para este RFC — remover slot
                    double duracion = (DateTime.Now - slot.Desde).TotalSeconds;
                    _rfcSlots.TryRemove(rfc, out _);
                    WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, "RFC_GATE", "0",
                        $"[RELEASED] RFC:{rfc} liberó slot ({_rfcSlots.Count}/{_parameters.MaxConcurrentRfcSessions}). Duración:{duracion:F1}s Rechazos:{_rfcGateRechazos}");

                    // Si la sesión duró menos de 2s es un EARLY_RETURN (probable duplicado FIX-DUP o
                    // browser no listo): aplica cooldown breve para evitar rebotes inmediatos por re-encolado.
                    if (duracion < 2)
                    {
                        _rfcEarlyReturnCooldown[rfc] = DateTime.Now.AddSeconds(RFC_EARLY_RETURN_COOLDOWN_SECONDS);
                    }
                }
            }
        }

        /// <summary>
        /// Verifica si algún slot de RFC excedió el timeout y lo libera forzosamente.
        /// Timeout configurable via RfcSessionTimeoutSeconds.
        /// </summary>
        private void CheckRfcSlotTimeout()
        {
            int timeoutSeg = _parameters.RfcSessionTimeoutSeconds;
            // A timeout of 0 or less turns forced release off entirely.
            if (timeoutSeg <= 0)
                return;

            lock (_rfcSlotLock)
            {
                var ahora = DateTime.Now;
                var expirados = new List<string>();

                foreach (var kvp in _rfcSlots)
                {
                    // Desde is never refreshed while workers join. A long-lived RFC can therefore
                    // be removed here even with workers still running; their later ReleaseRfcSlot
                    // calls find no slot and return.
                    if ((ahora - kvp.Value.Desde).TotalSeconds > timeoutSeg)
                        expirados.Add(kvp.Key);
                }

                // Keys are collected first and removed in a second pass, so the first loop never
                // removes while enumerating.
                foreach (var rfcExpirado in expirados)
                {
                    if (_rfcSlots.TryRemove(rfcExpirado, out var removed))
                    {
                        WorkerLogger.Instance.Scraping(WorkerLogLevel.Warning, "RFC_GATE", "0",
                            $"[TIMEOUT] RFC:{rfcExpirado} liberado forzosamente. Elapsed:{(ahora - removed.Desde).TotalSeconds:F0}s Workers:{removed.Workers}");
                    }
                }
            }
        }

        /// <summary>
        /// Reporta estado del RFC Gate cada 60 segundos.
        /// </summary>
        private void ReportarRfcGate(string rfcRechazado)
        {
            if ((DateTime.Now - _ultimoReporteRfcGate).TotalSeconds < 60)
                return;

            _ultimoReporteRfcGate = DateTime.Now;

            int maxSesiones = _parameters.MaxConcurrentRfcSessions;
            int sesionesReal = _effectiveMaxSessions > 0 ? _effectiveMaxSessions : maxSesiones;
            int rechazos = _rfcGateRechazos;
            var rfcsEnUso = string.Join(",", _rfcSlots.Keys);
            if (string.IsNullOrEmpty(rfcsEnUso))
                rfcsEnUso = "(libre)";

            // Estado del throttle (memoria actual para debugging)
            long memMB = 0;
            try { memMB = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1_048_576; } catch { }
            string valvulaStr = sesionesReal < maxSesiones
                ? $"THROTTLED:{sesionesReal}/{maxSesiones}"
                : "NORMAL";

            WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, "RFC_GATE", "0",
                $"Slots:{_rfcSlots.Count}/{sesionesReal} Activos:[{rfcsEnUso}] Rechazos:{rechazos} UltimoRechazado:{rfcRechazado} | " +
                $"Válvula:{valvulaStr} RAM:{memMB}MB");
        }

        private long _lastGateMemoryCheckTicks;

        /// <summary>
        /// Ejecuta un paquete de scraping.
        /// Registra la key en _inflightKeys antes de despachar (deduplicación).
        /// Si ya fue despachada anteriormente, la descarta.
        /// NUNCA toca _dictionary — el ciclo de despacho lo maneja.
        /// </summary>
        public async Task ExecuteAsync(
            ServiceKey    key,
            DownloadRequest    request,
            DownloadReqPackage package,
            CfdiDownloadParameter cfdiParam,
            CancellationToken    ct)
        {
            // RFC GATE — Verificar ANTES de adquirir browser o lanzar tarea.
            if (!TryAcquireRfcSlot(request?.Rfc))
            {
                // Gate rejections are added to the same counter as duplicate keys, so
                // "Descartados" in the summary includes both.
                Interlocked.Increment(ref _totalDescartadosDup);
                ReportarRfcGate(request?.Rfc ?? "");
                WorkerLogger.Instance.Scraping(WorkerLogLevel.Debug, request?.Rfc ?? "", package?.Id.ToString() ?? "0",
                    $"[GATE_MAX_SESIONES] RFC ya tiene {_parameters.MaxConcurrentRfcSessions} sesiones activas ({_parameters.RfcSessionTimeoutSeconds}s timeout). " +
                    $"Activos en RFC: " + (
                        _rfcSlots.TryGetValue(request?.Rfc ?? "", out var info) ? $"{info.Workers} workers" : "(?)"
));
                return;
            }

            // Registrar en _inflightKeys ANTES de despachar — si ya existe, está en vuelo
            if (!_inflightKeys.TryAdd(key.Key, DateTime.Now))
            {
                Interlocked.Increment(ref _totalDescartadosDup);
                ReleaseRfcSlot(request?.Rfc);
                // Cooldown breve: si esta key rebota por FIX-DUP, no la re-encolamos al instante.
                _rfcEarlyReturnCooldown[request?.Rfc ?? ""] = DateTime.Now.AddSeconds(RFC_EARLY_RETURN_COOLDOWN_SECONDS);
                WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, request?.Rfc ?? "", package?.Id.ToString() ?? "0",
                    $"[FIX-DUP] Descartado — key ya reservada en _inflightKeys. DictCount={_dictionary.Count} InflightCount={_inflightKeys.Count}");
                return;
            }

            // Capturar la referencia del BrowserManager ANTES de verificar su estado.
            var localBrowserManager = _orchestrator._browserManager;
            
            // If no browser manager at all, release and skip
            if (localBrowserManager is null)
            {
                _inflightKeys.TryRemove(key.Key, out _);
                ReleaseRfcSlot(request?.Rfc);
                _rfcEarlyReturnCooldown[request?.Rfc ?? ""] = DateTime.Now.AddSeconds(RFC_EARLY_RETURN_COOLDOWN_SECONDS);
                return;
            }

            // Si el browser no está listo o murió, re-intentar PlaywrightStart y esperar a que quede listo
            if (!_orchestrator._browserManagerReady && !_parameters.ScrapingHttpEnabled)
            {
                // Re-initialization is attempted only when the browser is actually dead. A browser
                // that is alive but not yet flagged ready is just waited on.
                if (localBrowserManager is not null && !localBrowserManager.IsBrowserAlive())
                {
                    // Se espera a que Playwright termine de iniciar antes de decidir si
                    // se omite el paquete o se sigue el scraping.
                    Console.WriteLine(
                        $"{DateTime.Now:HH:mm:ss} [SCRAPING] Browser muerto detectado en ExecuteAsync — intentando re-inicializar");
                    try
                    {
                        await Task.Run(() => localBrowserManager.PlaywrightStart());
                        _orchestrator._browserManagerReady = true;
                        Console.WriteLine(
                            $"{DateTime.Now:HH:mm:ss} [SCRAPING] Browser re-inicializado exitosamente");
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, "ScrapingWorkerStrategy.ReInitBrowser", "");
                    }
                }

                // Dar un margen de hasta 1 minuto para que el browser quede listo
                var timeoutCheck = DateTime.UtcNow.AddSeconds(60);
                while (!_orchestrator._browserManagerReady && DateTime.UtcNow < timeoutCheck)
                {
                    await Task.Delay(300, ct); // Poll
                }

                // On giving up, the key, slot and cooldown are handled the same way as the other
                // early exits.
                if (!_orchestrator._browserManagerReady)
                {
                    // Browser never initialized correctly, skip this package
                    _inflightKeys.TryRemove(key.Key, out _);
                    ReleaseRfcSlot(request?.Rfc);
                    _rfcEarlyReturnCooldown[request?.Rfc ?? ""] = DateTime.Now.AddSeconds(RFC_EARLY_RETURN_COOLDOWN_SECONDS);
                    Console.WriteLine(
                        $"{DateTime.Now:HH:mm:ss} [SCRAPING] Browser no listo tras 60s, omitiendo paquete {package.Id}");
                    return;
                }
            }
            else if (!_orchestrator._browserManagerReady && _parameters.ScrapingHttpEnabled && localBrowserManager is not null && !localBrowserManager.IsBrowserAlive())
            {
                // Con modo HTTP el paquete no espera: re-inicializar el browser en segundo plano.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        localBrowserManager.ResetDeadBrowser();
                        await Task.Run(() => localBrowserManager.PlaywrightStart());
                        if (localBrowserManager.IsBrowserAlive())
                            _orchestrator._browserManagerReady = true;
                    }
                    catch
                    {
                    }
                });
            }

            try
            {
                Console.WriteLine(
                    $"{DateTime.Now:HH:mm:ss} [SCRAPING] RFC:{request.Rfc} | Solicitud: {request.Id} Paquete: {package.Id}" +
                    $" | Desde:{request.FechaInicial:yyyy-MM-dd HH:mm:ss} Hasta:{request.FechaFinal:yyyy-MM-dd HH:mm:ss}");

                // The continuation uses these copies, so it releases exactly the key and RFC this
                // call reserved.
                var capturedKey = key.Key;
                var capturedRfc = request.Rfc;

                Interlocked.Increment(ref _totalLanzados);

                // The scraping task is not awaited, so ExecuteAsync returns once it is launched.
                // The continuation releases the key and slot on every outcome, success or fault.
                _orchestrator.SafeScrapingAsync(request, package, null, cfdiParam, ct)
                    .ContinueWith(t =>
                    {
                        // Liberar key de _inflightKeys cuando la tarea completa o falla
                        _inflightKeys.TryRemove(capturedKey, out _);
                        ReleaseRfcSlot(capturedRfc);

                        // A cancelled task is not faulted, so it is counted as completed here.
                        if (t.IsFaulted)
                        {
                            Interlocked.Increment(ref _totalFallidos);
                            ExceptionManager.ManageException(t.Exception?.InnerException,
                                "ScrapingWorkerStrategy.SafeScrapingAsync", "");
                        }
                        else
                        {
                            Interlocked.Increment(ref _totalCompletados);
                        }

                        // Diagnóstico periódico
                        if ((DateTime.Now - _ultimoReporte).TotalSeconds >= 60)
                        {
                            _ultimoReporte = DateTime.Now;
                            int t_lanzados  = _totalLanzados;
                            int t_completos = _totalCompletados;
                            int t_fallidos  = _totalFallidos;
                            int t_dups      = _totalDescartadosDup;
                            int inflight    = _inflightKeys.Count;
                            int dictCount   = _dictionary.Count; // cuántos quedan en cola
                            // The success rate is completed over launched. For example, 45 OK out
                            // of 60 launched gives 75%. Packages still in flight lower it.
                            double tasa     = t_lanzados > 0 ? (t_completos * 100.0 / t_lanzados) : 0;
                            WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, "RESUMEN", "0",
                                $"Lanzados:{t_lanzados} OK:{t_completos} FAIL:{t_fallidos} Descartados:{t_dups} EnVuelo:{inflight} Activos:{dictCount} Tasa:{tasa:F0}%");
                        }
                    });
            }
            catch (Exception ex)
            {
                // Si ni siquiera pudimos lanzar, liberar key y slot RFC inmediatamente
                _inflightKeys.TryRemove(key.Key, out _);
                ReleaseRfcSlot(request?.Rfc);
                ExceptionManager.ManageException(ex,
                    $"ScrapingWorkerStrategy.ExecuteAsync RFC:{request?.Rfc}", "");
            }
        }
    }
}
