/*
 * Counts downloads and turns each orchestrator cycle's system state into periodic diagnostics.
 * Workers call RecordStarted, RecordCompleted and RecordErrored, which update Interlocked
 * counters. GetAndResetDelta drains the counts gathered since its last call. OnCycleComplete
 * receives a SystemStateSnapshot and runs four steps in a fixed order: the throughput summary,
 * stall detection, the aged-reservation report and the JSON snapshot writer. Each step keeps its
 * own timer or counter state in fields. Intervals and thresholds are read from appSettings once,
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Infrastructure
{
    /// <summary>
    /// Immutable copy of one cycle's queue sizes, active-key counts and worker dictionary sizes. It
    /// also carries the active key list and an optional classifier, which this monitor reads only
    /// when it reports a stall.
    /// </summary>
    public readonly struct SystemStateSnapshot
    {
        public readonly int UrgentQueueSize;
        public readonly int HighQueueSize;
        public readonly int LowQueueSize;
        public readonly int UrgentActiveKeys;
        public readonly int HighActiveKeys;
        public readonly int LowActiveKeys;
        public readonly int BufferCount;
        public readonly int WsSatDictCount;
        public readonly int WsPlatDictCount;
        public readonly int ScrapingDictCount;
        public readonly int PollingInflightCount;
        public readonly IReadOnlyList<string> AllActiveKeys;
        public readonly Func<string, string> ClassifyKey;

        public SystemStateSnapshot(
            int urgentQueueSize,
            int highQueueSize,
            int lowQueueSize,
            int urgentActiveKeys,
            int highActiveKeys,
            int lowActiveKeys,
            int bufferCount,
            int wsSatDictCount,
            int wsPlatDictCount,
            int scrapingDictCount,
            int pollingInflightCount,
            IReadOnlyList<string> allActiveKeys,
            Func<string, string> classifyKey)
        {
            UrgentQueueSize = urgentQueueSize;
            HighQueueSize = highQueueSize;
            LowQueueSize = lowQueueSize;
            UrgentActiveKeys = urgentActiveKeys;
            HighActiveKeys = highActiveKeys;
            LowActiveKeys = lowActiveKeys;
            BufferCount = bufferCount;
            WsSatDictCount = wsSatDictCount;
            WsPlatDictCount = wsPlatDictCount;
            ScrapingDictCount = scrapingDictCount;
            PollingInflightCount = pollingInflightCount;
            AllActiveKeys = allActiveKeys;
            ClassifyKey = classifyKey;
        }

        /// <summary>
        /// The summary and the snapshot skip any cycle where this total, TotalActiveKeys and
        /// BufferCount are all zero.
        /// </summary>
        public int TotalQueueSize => UrgentQueueSize + HighQueueSize + LowQueueSize;

        public int TotalActiveKeys => UrgentActiveKeys + HighActiveKeys + LowActiveKeys;
    }

    /// <summary>
    /// Completed and errored counts gathered since the previous GetAndResetDelta call.
    /// </summary>
    public readonly struct ThroughputDelta
    {
        public readonly int CompletedSinceLastCycle;
        public readonly int ErrorsSinceLastCycle;

        public ThroughputDelta(int completed, int errors)
        {
            CompletedSinceLastCycle = completed;
            ErrorsSinceLastCycle = errors;
        }
    }

    public sealed class ThroughputMonitor
    {
        // Instancia compartida accesible globalmente.
        private static ThroughputMonitor _current;
        public static ThroughputMonitor Current { get => _current; set => _current = value; }

        /// <summary>
        /// Lifetime totals. They are never reset and appear in both the summary and the snapshot.
        /// </summary>
        private long _downloadsStarted;
        private long _downloadsCompleted;
        private long _downloadsErrored;

        /// <summary>
        /// Drained to zero by GetAndResetDelta and independent of the lifetime totals.
        /// </summary>
        private long _completedSinceLastDelta;
        private long _erroredSinceLastDelta;

        /// <summary>
        /// Number of consecutive cycles that had active keys and an empty buffer while the lifetime
        /// completed count did not move.
        /// </summary>
        private int _consecutiveZeroCycles;
        /// <summary>
        /// Limits STALL_DETECTED to one event per stall; it is cleared by the first cycle that
        /// breaks the stall condition.
        /// </summary>
        private bool _stallEmitted;
        private long _lastCompletedForStall;

        // Inicio del intervalo actual de RESERVATION_AGED. Combinado con
        // _agedKeysEmittedThisInterval garantiza <= 1 evento por key por _throughputIntervalMs.
        private DateTime _lastAgedEmitTime;
        private readonly HashSet<string> _agedKeysEmittedThisInterval;

        /// <summary>
        /// Both timers start at construction, so the first summary and the first snapshot come only
        /// after a full interval has passed.
        /// </summary>
        private DateTime _lastSummaryTime;
        private DateTime _lastSnapshotTime;

        private readonly int _throughputIntervalMs;
        private readonly int _stallThresholdCycles;
        private readonly int _snapshotIntervalMs;

        /// <summary>
        /// Defaults in minutes: 5 for the summary and the aged-key window, 10 for snapshots, and 15
        /// for the aged-reservation threshold.
        /// </summary>
        private const int DEFAULT_THROUGHPUT_INTERVAL_MS = 300000;
        private const int DEFAULT_STALL_THRESHOLD_CYCLES = 5;
        private const int DEFAULT_SNAPSHOT_INTERVAL_MS = 600000;
        private const int DEFAULT_RETAINED_KEY_WARN_MS = 900000;

        private readonly int _retainedKeyWarnMs;

        // Si null, ThroughputMonitor no emite RESERVATION_AGED.
        private IChannelReservationRegistry _reservationRegistry;

        // Valor efectivamente usado al arranque (appSettings -> fallback 900000).
        internal int RetainedKeyWarnMs => _retainedKeyWarnMs;
        internal int ThroughputIntervalMs => _throughputIntervalMs;
        internal int StallThresholdCycles => _stallThresholdCycles;
        internal int SnapshotIntervalMs => _snapshotIntervalMs;

        /// <summary>
        /// Resolved on the first snapshot write and cached for later writes.
        /// </summary>
        private string _snapshotDir;

        public ThroughputMonitor()
        {
            // Read once into readonly fields, so a change to appSettings after construction does
            // not affect this instance.
            _throughputIntervalMs = ReadConfigInt("ThroughputIntervalMs", DEFAULT_THROUGHPUT_INTERVAL_MS);
            _stallThresholdCycles = ReadConfigInt("StallThresholdCycles", DEFAULT_STALL_THRESHOLD_CYCLES);
            _snapshotIntervalMs = ReadConfigInt("SnapshotIntervalMs", DEFAULT_SNAPSHOT_INTERVAL_MS);
            _retainedKeyWarnMs = ReadConfigInt("RetainedKeyWarnMs", DEFAULT_RETAINED_KEY_WARN_MS);
            _lastSummaryTime = DateTime.Now;
            _lastSnapshotTime = DateTime.Now;
            _lastAgedEmitTime = DateTime.Now;
            _agedKeysEmittedThisInterval = new HashSet<string>();
        }

        public void RecordStarted()
        {
            Interlocked.Increment(ref _downloadsStarted);
        }

        public void RecordCompleted()
        {
            Interlocked.Increment(ref _downloadsCompleted);
            // A completion counts toward both the lifetime total and the current delta.
            Interlocked.Increment(ref _completedSinceLastDelta);
        }

        public void RecordErrored()
        {
            Interlocked.Increment(ref _downloadsErrored);
            Interlocked.Increment(ref _erroredSinceLastDelta);
        }

        public ThroughputDelta GetAndResetDelta()
        {
            // Exchange reads and zeroes in a single step, so an increment lands either in this
            // delta or in the next one, never in neither.
            var completed = (int)Interlocked.Exchange(ref _completedSinceLastDelta, 0);
            var errored = (int)Interlocked.Exchange(ref _erroredSinceLastDelta, 0);
            return new ThroughputDelta(completed, errored);
        }

        public void OnCycleComplete(SystemStateSnapshot state)
        {
            try
            {
                // The snapshot runs last so that its IsStalled value reflects this cycle's stall
                // decision.
                EmitSummaryIfDue(state);
                DetectStall(state);
                // Detección de keys retenidas largo tiempo sin tocarlas.
                DetectAgedReservations();
                WriteSnapshotIfDue(state);
            }
            catch (Exception ex)
            {
                // An exception stops the remaining steps for this cycle only; the next cycle runs
                // all of them again.
                ExceptionManager.ManageException(ex, nameof(ThroughputMonitor) + "." + nameof(OnCycleComplete), "");
            }
        }

        private void EmitSummaryIfDue(SystemStateSnapshot state)
        {
            if (!WorkerLogger.Instance.IsEnabled("ORCH"))
                return;

            // When the system is idle the timer is not advanced. The first busy cycle after the
            // interval therefore emits at once.
            if (state.TotalActiveKeys == 0 && state.TotalQueueSize == 0 && state.BufferCount == 0)
                return;

            var now = DateTime.Now;
            if ((now - _lastSummaryTime).TotalMilliseconds < _throughputIntervalMs)
                return;

            // The timer restarts at the actual emission time, so emissions follow the cycle
            // rhythm. With 300000 ms and 70 s cycles, summaries appear at 350 s, 700 s and so on.
            _lastSummaryTime = now;

            var started = Interlocked.Read(ref _downloadsStarted);
            var completed = Interlocked.Read(ref _downloadsCompleted);
            var errored = Interlocked.Read(ref _downloadsErrored);

            WorkerLogger.Instance.Infrastructure(
                "ORCH",
                "THROUGHPUT",
                $"Interval:{_throughputIntervalMs / 1000}s " +
                $"Started={started} Completed={completed} Errored={errored} " +
                $"Cola={state.TotalQueueSize} Buffer={state.BufferCount} ActiveKeys={state.TotalActiveKeys}");
        }

        private void DetectStall(SystemStateSnapshot state)
        {
            // With ORCH logging disabled, neither the counter nor _lastCompletedForStall changes.
            if (!WorkerLogger.Instance.IsEnabled("ORCH"))
                return;

            var completedNow = Interlocked.Read(ref _downloadsCompleted);
            var hasActivity = state.TotalActiveKeys > 0;
            var bufferEmpty = state.BufferCount == 0;

            // With a threshold of 5, five qualifying cycles in a row emit once, on the fifth. Any
            // cycle with a new completion, no active keys or a non-empty buffer resets both the
            // count and the flag.
            if (completedNow == _lastCompletedForStall && hasActivity && bufferEmpty)
            {
                _consecutiveZeroCycles++;
                if (_consecutiveZeroCycles >= _stallThresholdCycles && !_stallEmitted)
                {
                    _stallEmitted = true;
                    EmitStallDetected(state);
                }
            }
            else
            {
                _consecutiveZeroCycles = 0;
                _stallEmitted = false;
            }

            // Stored every cycle, so the next cycle compares against this cycle's count.
            _lastCompletedForStall = completedNow;
        }

        private void EmitStallDetected(SystemStateSnapshot state)
        {
            var keys = state.AllActiveKeys;
            // Nothing is logged when there are no active keys to list.
            if (keys == null || keys.Count == 0) return;

            var sb = new StringBuilder();
            sb.Append($"{_consecutiveZeroCycles} ciclos sin progreso. ");
            sb.Append($"ActiveKeys={state.TotalActiveKeys} Buffer={state.BufferCount} Cola={state.TotalQueueSize}. ");
            sb.Append("Keys bloqueantes: ");

            // At most five keys are named. With 8 keys, five are listed and " (+3 más)" is
            // appended.
            var cappedCount = Math.Min(keys.Count, 5);
            for (int i = 0; i < cappedCount; i++)
            {
                if (i > 0) sb.Append(" | ");

                var key = keys[i];
                // A missing classifier or a null result gives ORPHAN. A throwing classifier gives
                // ERROR for that key, and the rest of the report is still built.
                var component = "ORPHAN";
                try
                {
                    if (state.ClassifyKey != null)
                        component = state.ClassifyKey(key) ?? "ORPHAN";
                }
                catch
                {
                    component = "ERROR";
                }

                sb.Append($"{key}→{component}");
            }

            if (keys.Count > 5)
                sb.Append($" (+{keys.Count - 5} más)");

            WorkerLogger.Instance.Infrastructure(
                "ORCH",
                "STALL_DETECTED",
                sb.ToString());
        }

        private void WriteSnapshotIfDue(SystemStateSnapshot state)
        {
            // Unlike the other steps, this one does not depend on ORCH logging being enabled; it
            // skips only idle cycles.
            if (state.TotalActiveKeys == 0 && state.TotalQueueSize == 0 && state.BufferCount == 0)
                return;

            var now = DateTime.Now;
            if ((now - _lastSnapshotTime).TotalMilliseconds < _snapshotIntervalMs)
                return;

            // The timer advances before the write, so a failed write is not retried until the next
            // interval.
            _lastSnapshotTime = now;

            try
            {
                if (string.IsNullOrEmpty(_snapshotDir))
                {
                    // When DbLocation is not configured, the fixed base path is used.
                    var basePath = ConfigurationManager.AppSettings["DbLocation"]
                                   ?? @"C:\DescargasSyvaTec";
                    _snapshotDir = Path.Combine(basePath, "Bitacoras servicios");
                }

                if (!Directory.Exists(_snapshotDir))
                    Directory.CreateDirectory(_snapshotDir);

                var snapshot = new ThroughputSnapshot
                {
                    Timestamp = now,
                    Queues = new QueueState
                    {
                        UrgentSize = state.UrgentQueueSize,
                        UrgentActiveKeys = state.UrgentActiveKeys,
                        HighSize = state.HighQueueSize,
                        HighActiveKeys = state.HighActiveKeys,
                        LowSize = state.LowQueueSize,
                        LowActiveKeys = state.LowActiveKeys
                    },
                    Workers = new WorkerState
                    {
                        WsSatCount = state.WsSatDictCount,
                        WsPlatCount = state.WsPlatDictCount,
                        ScrapingCount = state.ScrapingDictCount,
                        PollingInflightCount = state.PollingInflightCount,
                        BufferCount = state.BufferCount
                    },
                    Counters = new CounterState
                    {
                        Started = Interlocked.Read(ref _downloadsStarted),
                        Completed = Interlocked.Read(ref _downloadsCompleted),
                        Errored = Interlocked.Read(ref _downloadsErrored)
                    },
                    IsStalled = _stallEmitted,
                    BlockingKeys = null
                };

                // Formatting.None keeps each snapshot on a single line, so the file holds one JSON
                // object per line.
                var json = JsonConvert.SerializeObject(snapshot, Formatting.None);

                // The name comes from the local date of the snapshot, so each calendar day gets
                // its own file, which is appended to.
                var filename = $"throughput-{now:yyyy-MM-dd}.log";
                var filePath = Path.Combine(_snapshotDir, filename);

                File.AppendAllText(filePath, json + Environment.NewLine);
            }
            catch (IOException ioEx)
            {
                // IO failures are logged only when ORCH logging is on and are otherwise ignored.
                // Any other exception goes to ExceptionManager.
                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                {
                    WorkerLogger.Instance.Infrastructure(
                        "ORCH",
                        "SNAPSHOT_IO_ERROR",
                        "No se pudo escribir snapshot: " + ioEx.Message);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(ThroughputMonitor) + "." + nameof(WriteSnapshotIfDue), "");
            }
        }

        private static int ReadConfigInt(string key, int defaultValue)
        {
            var raw = ConfigurationManager.AppSettings[key];
            // A missing or empty setting falls back to the default without a warning.
            if (string.IsNullOrEmpty(raw)) return defaultValue;
            // Only positive integers are accepted. A value such as "0", "-1" or "abc" logs a
            // warning and returns the default.
            if (int.TryParse(raw, out var parsed) && parsed > 0) return parsed;

            if (WorkerLogger.Instance.IsEnabled("ORCH"))
            {
                WorkerLogger.Instance.Infrastructure(
                    "ORCH",
                    "THROUGHPUT_CONFIG_WARN",
                    $"Config '{key}'='{raw}' inválido. Usando default={defaultValue}");
            }
            return defaultValue;
        }

        // ============================================================
        // Emisor RESERVATION_AGED
        // ============================================================

        /// <summary>
        /// Inyecta el registry que se consultará en cada OnCycleComplete para detectar
        /// entries de reserva que llevan más de RetainedKeyWarnMs sin tocarse.
        /// Si no se llama, ThroughputMonitor opera normal pero no emite RESERVATION_AGED.
        /// </summary>
        public void SetReservationRegistry(IChannelReservationRegistry registry)
        {
            // May be called at any time; passing null turns detection off again.
            _reservationRegistry = registry;
        }

        /// <summary>
        /// Itera el registry y emite RESERVATION_AGED por cada entry envejecida más allá
        /// del umbral, capeado a 1 emisión por key por intervalo de throughput.
        /// Cap defensivo: max 10 eventos por ciclo para no saturar logs en estados degenerados.
        /// </summary>
        internal void DetectAgedReservations()
        {
            if (_reservationRegistry == null) return;
            if (!WorkerLogger.Instance.IsEnabled("ORCH")) return;

            var now = DateTime.Now;
            // The window is not sliding. It restarts on the first check after the interval has
            // elapsed, and the set of keys already reported is cleared at that point.
            if ((now - _lastAgedEmitTime).TotalMilliseconds >= _throughputIntervalMs)
            {
                _agedKeysEmittedThisInterval.Clear();
                _lastAgedEmitTime = now;
            }

            var threshold = TimeSpan.FromMilliseconds(_retainedKeyWarnMs);
            var emittedThisCycle = 0;
            // Keys beyond the cap are not marked, so they can still be reported on a later cycle
            // within the same window.
            const int MaxAgedEventsPerCycle = 10;

            foreach (var aged in _reservationRegistry.GetAgedReservations(threshold))
            {
                if (emittedThisCycle >= MaxAgedEventsPerCycle) break;
                // A key already reported in this window is skipped and does not count toward the
                // cap.
                if (_agedKeysEmittedThisInterval.Contains(aged.Key)) continue;

                _agedKeysEmittedThisInterval.Add(aged.Key);
                emittedThisCycle++;

                WorkerLogger.Instance.Infrastructure(
                    "ORCH",
                    "RESERVATION_AGED",
                    $"Key={aged.Key} Channel={aged.Entry.Channel} Reason={aged.Entry.Reason} Age={aged.Entry.Age.TotalMinutes:F1}min");
            }
        }
    }
}
