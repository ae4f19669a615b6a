/*
 * Lazily builds one shared monitor that, only when the EnableProcessMonitorLog setting parses as
 * true, appends process health readings (working set, virtual memory, threads, handles, GC counts)
 * to a daily log file. The constructor reads configuration, creates the log folder, subscribes to
 * the domain's unhandled-exception and process-exit events, writes an INICIO snapshot and starts a
 * 60-second timer. Each timer tick compares the working set with the previous tick, picks a level,
 * and writes only on problems or every 15th tick. All output goes through WriteRaw, which
 * serializes writes under one lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Configuration;

namespace IxreNex.Common.Logging
{
    /// <summary>
    /// Monitor ligero de salud del proceso Windows Service.
    /// Archivo SEPARADO para no interferir con Log4Net.
    /// Detecta memory leaks, handle leaks y thread leaks que causan
    /// el crash silencioso del proceso de 32-bit (~1724MB).
    /// </summary>
    public sealed class ProcessHealthMonitor : IDisposable
    {
        /// <summary>
        /// ExecutionAndPublication lets only one thread run the private constructor, so every
        /// caller of Instance shares the same object and the events are hooked once.
        /// </summary>
        private static readonly Lazy<ProcessHealthMonitor> _lazy = 
            new Lazy<ProcessHealthMonitor>(() => new ProcessHealthMonitor(), LazyThreadSafetyMode.ExecutionAndPublication);
        /// <summary>
        /// Serializes WriteRaw so lines from the timer thread, the event handlers and ForceSnapshot
        /// do not interleave in the file.
        /// </summary>
        private readonly object _lock;
        private readonly string _logDir;
        /// <summary>
        /// Fixed in the constructor; when false, every entry point returns early and _logDir and
        /// _timer stay null.
        /// </summary>
        private readonly bool _enabled;
        private Timer _timer;
        private bool _disposed;

        // Umbrales críticos para proceso 32-bit
        private const long MemoryWarningMB = 1400;   // Alerta a 1.4GB (81% del límite 1724MB)
        private const long MemoryCriticalMB = 1700;  // Critico a 1.7GB (98% del límite)
        private const int ThreadWarning = 100;
        private const int HandleWarning = 2000;

        // Estado anterior para detectar crecimiento
        private long _lastMemoryMB;
        private int _lastThreadCount;
        /// <summary>
        /// Counts timer ticks in a row where the working set rose more than 50 MB over the previous
        /// tick; any other tick resets it to zero.
        /// </summary>
        private int _consecutiveGrowth;
        private DateTime _startTime;
        /// <summary>
        /// Counts timer ticks only; manual, crash and exit snapshots do not change it.
        /// </summary>
        private int _snapshotCount;

        /// <summary>
        /// The first access runs the constructor, so with monitoring enabled it already starts the
        /// timer and writes the INICIO snapshot.
        /// </summary>
        public static ProcessHealthMonitor Instance => _lazy.Value;

        private ProcessHealthMonitor()
        {
            _lock = new object();
            
            var enabledStr = ConfigurationManager.AppSettings["EnableProcessMonitorLog"];
            // A missing or unparsable value such as "yes" gives false and disables the monitor.
            _enabled = bool.TryParse(enabledStr, out bool e) && e;
            
            if (!_enabled) return;

            // Without DbLocation the log folder is created under the application base directory.
            var dbLocation = ConfigurationManager.AppSettings["DbLocation"]
                ?? AppDomain.CurrentDomain.BaseDirectory;
            _logDir = Path.Combine(dbLocation, "Bitacoras servicios");
            
            // A failure here is swallowed; later writes then fail silently inside WriteRaw.
            try { Directory.CreateDirectory(_logDir); } catch { }
            
            // Set before the snapshot and the timer, so uptime counts from construction; the first
            // timer tick comes 60 seconds later.
            _startTime = DateTime.Now;
            _snapshotCount = 0;
            _consecutiveGrowth = 0;

            // Hook a excepciones globales - lo que Log4Net NO captura
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            // Both handlers write their final records through WriteRaw and are removed again in
            // Dispose.
            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;

            // Snapshot inicial
            WriteSnapshot("INICIO");

            // Timer cada 60 segundos
            _timer = new Timer(TimerCallback, null, 
                TimeSpan.FromSeconds(60), 
                TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Writes only a marker line with PID and bitness; monitoring already runs from
        /// construction.
        /// </summary>
        public void Start()
        {
            if (!_enabled) return;
            WriteRaw($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [MONITOR] Iniciado. PID:{Process.GetCurrentProcess().Id} 64-bit:{Environment.Is64BitProcess}");
        }

        /// <summary>
        /// Forzar snapshot manual - útil antes de operaciones pesadas.
        /// </summary>
        public void ForceSnapshot(string contexto)
        {
            if (!_enabled) return;
            // Writes a full snapshot under the caller's label without touching the tick count or
            // growth tracking.
            WriteSnapshot(contexto);
        }

        /// <summary>
        /// Runs on a thread-pool thread every 60 seconds and is the only place that updates the
        /// growth state.
        /// </summary>
        private void TimerCallback(object state)
        {
            if (!_enabled || _disposed) return;
            
            // Any exception is swallowed so the callback never throws; the previous readings then
            // stay as they were.
            try
            {
                _snapshotCount++;
                
                var proc = Process.GetCurrentProcess();
                // Integer division truncates, e.g. 1,572,864,000 bytes / 1,048,576 gives 1500 MB.
                long workingSetMB = proc.WorkingSet64 / (1024 * 1024);
                long virtualMB = proc.VirtualMemorySize64 / (1024 * 1024);
                int threadCount = proc.Threads.Count;
                int handleCount = proc.HandleCount;
                long gcMemMB = GC.GetTotalMemory(false) / (1024 * 1024);
                int gen0 = GC.CollectionCount(0);
                int gen1 = GC.CollectionCount(1);
                int gen2 = GC.CollectionCount(2);

                // Tiempo desde inicio
                var uptime = DateTime.Now - _startTime;

                // Detectar crecimiento consecutivo
                bool isGrowing = workingSetMB > _lastMemoryMB + 50; // Crece más de 50MB
                // Example: previous 800 MB and now 860 MB gives 860 > 850, so growing. On the
                // first tick _lastMemoryMB is 0, so any working set above 50 MB counts as growth.
                if (isGrowing)
                    _consecutiveGrowth++;
                else
                    _consecutiveGrowth = 0;

                // Determinar nivel de alerta
                string level = "OK";
                // Critical is tested first so it wins over every alert condition, e.g. 1500 MB
                // working set with 1850 MB virtual is CRITICO.
                if (workingSetMB >= MemoryCriticalMB || virtualMB >= 1800)
                    level = "CRITICO";
                else if (workingSetMB >= MemoryWarningMB || 
                         threadCount > ThreadWarning ||
                         handleCount > HandleWarning ||
                         _consecutiveGrowth >= 5) // 5 minutos creciendo sin parar
                    level = "ALERTA";

                // Solo escribir log en snapshot periódico o si hay alerta
                if (level != "OK" || _snapshotCount % 15 == 0) // Cada 15 minutos o si hay problema
                {
                    // With 60-second ticks, an OK level writes on ticks 15, 30, 45 and so on,
                    // while any other level writes every tick. The growth part shows the rise over
                    // the previous tick, e.g. "+60MB(x1)".
                    var line = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] [{level,-7}] " +
                              $"Mem:{workingSetMB}MB Virtual:{virtualMB}MB GC:{gcMemMB}MB " +
                              $"Threads:{threadCount} Handles:{handleCount} " +
                              $"GC[0/1/2]:{gen0}/{gen1}/{gen2} " +
                              $"Uptime:{uptime.TotalMinutes:F0}min " +
                              $"Crecimiento:{(isGrowing ? $"+{workingSetMB - _lastMemoryMB}MB(x{_consecutiveGrowth})" : "estable")}";
                    
                    WriteRaw(line);

                    // Alerta crítica detallada
                    if (level == "CRITICO")
                    {
                        WriteRaw("  ⚠⚠⚠ MEMORIA CRÍTICA — RIESGO DE CRASH INMINENTE ⚠⚠⚠");
                        WriteRaw($"  Proceso 32-bit con {workingSetMB}MB de {MemoryCriticalMB}MB máximo. Virtual:{virtualMB}MB");
                        WriteRaw($"  Acción: Reducir carga o reiniciar servicio preventivamente.");
                    }
                    else if (level == "ALERTA" && _consecutiveGrowth < 99)
                    {
                        // Written for any ALERTA level, including one raised by threads or handles
                        // while the growth count is 0.
                        WriteRaw($"  ⚠ Memoria creciendo sin parar: {_consecutiveGrowth} snapshots consecutivos. Posible memory leak.");
                    }
                }

                // Stored after the level and the write, so the next tick compares against this
                // reading.
                _lastMemoryMB = workingSetMB;
                _lastThreadCount = threadCount;
            }
            catch { }
        }

        /// <summary>
        /// Unlike the timer, always writes four lines whatever the readings, and adds private bytes
        /// and a millisecond timestamp.
        /// </summary>
        private void WriteSnapshot(string contexto)
        {
            if (!_enabled) return;
            try
            {
                var proc = Process.GetCurrentProcess();
                long workingSetMB = proc.WorkingSet64 / (1024 * 1024);
                long virtualMB = proc.VirtualMemorySize64 / (1024 * 1024);
                long privateBytesMB = proc.PrivateMemorySize64 / (1024 * 1024);
                int threadCount = proc.Threads.Count;
                int handleCount = proc.HandleCount;
                long gcMemMB = GC.GetTotalMemory(false) / (1024 * 1024);

                WriteRaw($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [SNAPSHOT] {contexto}");
                WriteRaw($"  PID:{proc.Id} Mem:{workingSetMB}MB Virtual:{virtualMB}MB Private:{privateBytesMB}MB GC:{gcMemMB}MB");
                WriteRaw($"  Threads:{threadCount} Handles:{handleCount} 64-bit:{Environment.Is64BitProcess}");
                WriteRaw($"  GC[0]:{GC.CollectionCount(0)} GC[1]:{GC.CollectionCount(1)} GC[2]:{GC.CollectionCount(2)}");
            }
            catch { }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject need not be an Exception, so ex may be null; the fallbacks below
                // cover that.
                var ex = e.ExceptionObject as Exception;
                WriteRaw("");
                WriteRaw("╔══════════════════════════════════════════════════════════════╗");
                WriteRaw("║  EXCEPCIÓN NO MANEJADA — PROCESO VA A MORIR                 ║");
                WriteRaw("╠══════════════════════════════════════════════════════════════╣");
                WriteRaw($"║ {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}");
                WriteRaw($"║ IsTerminating: {e.IsTerminating}");
                WriteRaw($"║ Tipo: {ex?.GetType().FullName ?? "Desconocido"}");
                WriteRaw($"║ Mensaje: {ex?.Message ?? "Sin mensaje"}");
                if (ex?.InnerException != null)
                    WriteRaw($"║ Inner: {ex.InnerException.GetType().Name}: {ex.InnerException.Message}");
                WriteRaw($"║ StackTrace:");

                if (ex?.StackTrace != null)
                {
                    // Splitting on '\n' and trimming each piece removes the '\r' of CRLF endings
                    // and the indentation; empty entries are dropped.
                    var lines = ex.StackTrace.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        var line = lines[i];
                        WriteRaw("║   " + line.Trim());
                    }
                }

                WriteRaw("╚══════════════════════════════════════════════════════════════╝");
                
                // Snapshot final antes de morir
                WriteSnapshot("CRASH");
            }
            catch { }
        }

        private void OnProcessExit(object sender, EventArgs e)
        {
            try
            {
                var uptime = DateTime.Now - _startTime;
                WriteRaw("");
                // Uptime is shown in minutes with one decimal; the snapshot count covers timer
                // ticks only.
                WriteRaw($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [EXIT] Proceso terminando. Uptime:{uptime.TotalMinutes:F1}min Snapshots:{_snapshotCount}");
                WriteSnapshot("EXIT");
            }
            catch { }
        }

        /// <summary>
        /// Opens, appends and closes the file for each line, so nothing stays buffered if the
        /// process dies right after.
        /// </summary>
        private void WriteRaw(string line)
        {
            if (!_enabled) return;
            lock (_lock)
            {
                try
                {
                    var today = DateTime.Now.ToString("yyyy-MM-dd");
                    // The name uses the current local date, so lines written after midnight go to
                    // a new file.
                    var filePath = Path.Combine(_logDir, $"process-monitor-{today}.log");
                    // FileMode.Append creates the file if needed, and FileShare.ReadWrite lets
                    // other readers and writers keep it open meanwhile.
                    using (var fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.WriteLine(line);
                        sw.Flush();
                        fs.Flush(false);
                    }
                }
                catch { }
            }
        }

        public void Dispose()
        {
            // Sets _disposed so a timer tick already queued returns early; _enabled stays true, so
            // ForceSnapshot and WriteRaw still write afterwards.
            if (_disposed) return;
            _disposed = true;
            // Null-conditional because no timer exists when monitoring is disabled.
            _timer?.Dispose();
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            AppDomain.CurrentDomain.ProcessExit -= OnProcessExit;
        }
    }
}
