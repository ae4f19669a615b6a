/*
 * Writes a suspend-resume-diag.log that traces each suspend and resume cycle when the
 * EnableSuspendResumeLog app setting is on. GetInstance hands out one shared instance; once that
 * instance is disposed, it rereads the setting and builds a new one. The public Log methods stamp
 * each phase with wall-clock time and the milliseconds since the instance was built, and add
 * memory, thread count, network interfaces and per-host connection pool state. LogSuspendStart
 * opens a numbered cycle and LogResumeComplete closes it. Every line goes through WriteRaw, which
 * appends and flushes it under a static lock.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

namespace IxreNex.XMLService.Infrastructure
{
    /// <summary>
    /// Sistema de diagnóstico para investigar por qué XMLenLínea crashea/se cierra
    /// después de un ciclo de suspensión de Windows (pérdida de conexión de red).
    /// 
    /// Genera un archivo suspend-resume-diag.log en la carpeta de base de datos con
    /// timestamps precisos de cada fase del proceso, estados de red, memoria, y threads.
    /// 
    /// Para habilitar: agregar en App.config
    ///   &lt;add key="EnableSuspendResumeLog" value="true" /&gt;
    /// </summary>
    public sealed class SuspendResumeLogger : IDisposable
    {
        /// <summary>
        /// Static, so it serializes GetInstance and the writes of every instance. Because it is
        /// reentrant, the constructor's header writes can run while GetInstance holds it.
        /// </summary>
        private static readonly object _lock = new object();
        private static SuspendResumeLogger _instance;
        /// <summary>
        /// Static, and set just before construction, so the header lines already obey the freshly
        /// read setting.
        /// </summary>
        private static bool _enabled;

        private readonly string _logPath;
        private readonly Stopwatch _sessionStopwatch;
        private int _cycleCount;
        private bool _disposed;

        public static SuspendResumeLogger GetInstance(string basePath = null)
        {
            // Lock-free fast path. A disposed instance falls through so that a fresh one is made.
            if (_instance != null && !_instance._disposed) return _instance;

            lock (_lock)
            {
                if (_instance == null || _instance._disposed)
                {
                    var enabled = ConfigurationManager.AppSettings["EnableSuspendResumeLog"];
                    bool flag;
                    // Only a value that bool.TryParse reads as true enables logging. A missing or
                    // unparsable value leaves it off.
                    _enabled = bool.TryParse(enabled, out flag) && flag;
                    // Each new instance starts its own stopwatch and a cycle count of 0, and
                    // writes a fresh header.
                    _instance = new SuspendResumeLogger(basePath);
                }
                return _instance;
            }
        }

        private SuspendResumeLogger(string basePath)
        {
            var baseDir = basePath
                ?? ConfigurationManager.AppSettings["DbLocation"]
                ?? AppDomain.CurrentDomain.BaseDirectory;

            // If the folder can't be created, the log goes to the application base folder instead.
            try { Directory.CreateDirectory(baseDir); } catch { baseDir = AppDomain.CurrentDomain.BaseDirectory; }

            _logPath = Path.Combine(baseDir, "suspend-resume-diag.log");
            _sessionStopwatch = Stopwatch.StartNew();
            _cycleCount = 0;

            WriteRaw("╔══════════════════════════════════════════════════════════════╗");
            WriteRaw("║     SUSPEND/RESUME DIAGNOSTIC LOG — XMLenLínea             ║");
            WriteRaw("╠══════════════════════════════════════════════════════════════╣");
            WriteRaw($"║ Inicio sesión: {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}");
            WriteRaw($"║ PID: {Process.GetCurrentProcess().Id}");
            WriteRaw($"║ Máquina: {Environment.MachineName}");
            WriteRaw($"║ Usuario: {Environment.UserDomainName}\\{Environment.UserName}");
            WriteRaw($"║ OS: {Environment.OSVersion}");
            // Bytes are divided by 1024 twice and shown with one decimal, so 52,428,800 bytes
            // shows as 50.0 MB. GetTotalMemory(false) reads the managed heap without forcing a
            // collection.
            WriteRaw($"║ Memoria inicial: {GC.GetTotalMemory(false) / 1024.0 / 1024.0:F1} MB");
            WriteRaw("╚══════════════════════════════════════════════════════════════╝");
        }

        // ─────────────────────────────────────────────
        // PUBLIC LOG METHODS
        // ─────────────────────────────────────────────

        public string LogPath => _logPath;

        public void LogSuspendStart(int httpHostCount, string orchestratorPhase)
        {
            // Interlocked gives overlapping suspend notifications distinct numbers. The first call
            // yields 1.
            var cycle = Interlocked.Increment(ref _cycleCount);
            WriteRaw("");
            WriteRaw($"▼▼▼ CICLO #{cycle} — SUSPENSIÓN INICIADA ▼▼▼");
            WriteTimestamp("SUSPEND_START");
            WriteRaw($"  Memoria actual: {GC.GetTotalMemory(false) / 1024.0 / 1024.0:F1} MB");
            // Counts the operating-system threads of the process, not only managed ones.
            WriteRaw($"  Threads activos: {Process.GetCurrentProcess().Threads.Count}");
            WriteRaw($"  Hosts HTTP configurados: {httpHostCount}");
            WriteRaw($"  Fase del Orchestrator: {orchestratorPhase ?? "N/A"}");
            LogNetworkState("PRE-SUSPEND");
            LogServicePointState("PRE-SUSPEND");
        }

        public void LogSuspendOrchestratorStopped(bool success, long elapsedMs, Exception error = null)
        {
            WriteTimestamp("SUSPEND_ORCHESTRATOR_STOPPED");
            WriteRaw($"  Éxito: {success}");
            WriteRaw($"  Duración: {elapsedMs}ms");
            if (error != null)
            {
                WriteRaw($"  ERROR: {error.GetType().Name}: {error.Message}");
                WriteStackTrace(error);
            }
        }

        public void LogResumeStart(string powerStatus)
        {
            WriteRaw("");
            // Does not advance the cycle count. Resume lines belong to the cycle last opened by
            // LogSuspendStart.
            WriteTimestamp($"RESUME_START ({powerStatus})");
            WriteRaw($"  Memoria al reanudar: {GC.GetTotalMemory(false) / 1024.0 / 1024.0:F1} MB");
            WriteRaw($"  Threads al reanudar: {Process.GetCurrentProcess().Threads.Count}");
            LogNetworkState("RESUME_IMMEDIATE");
            LogServicePointState("RESUME_IMMEDIATE");
        }

        public void LogNetworkWait(bool available, long waitedMs, bool timedOut)
        {
            WriteTimestamp("NETWORK_WAIT_RESULT");
            WriteRaw($"  Red disponible: {available}");
            WriteRaw($"  Tiempo de espera: {waitedMs}ms");
            WriteRaw($"  Timeout agotado: {timedOut}");
        }

        public void LogResourceCleanup(bool storageFacadeDisposed, string details = null)
        {
            WriteTimestamp("RESOURCE_CLEANUP");
            WriteRaw($"  StorageFacade anterior dispuesto: {storageFacadeDisposed}");
            WriteRaw($"  Memoria post-cleanup: {GC.GetTotalMemory(false) / 1024.0 / 1024.0:F1} MB");
            if (!string.IsNullOrEmpty(details))
                WriteRaw($"  Detalle: {details}");
        }

        public void LogResumeComplete(bool success, long totalResumeMs, Exception error = null)
        {
            WriteTimestamp("RESUME_COMPLETE");
            WriteRaw($"  Éxito: {success}");
            WriteRaw($"  Duración total del resume: {totalResumeMs}ms");
            WriteRaw($"  Memoria post-resume: {GC.GetTotalMemory(false) / 1024.0 / 1024.0:F1} MB");
            // Read without Interlocked, so it shows the latest number. That is the cycle in
            // progress unless another LogSuspendStart ran in between.
            WriteRaw($"  Ciclos acumulados: {_cycleCount}");
            if (error != null)
            {
                WriteRaw($"  ERROR: {error.GetType().Name}: {error.Message}");
                WriteStackTrace(error);
            }
            WriteRaw($"▲▲▲ FIN CICLO #{_cycleCount} ▲▲▲");
            WriteRaw("");
        }

        public void LogException(string phase, Exception ex)
        {
            WriteTimestamp($"EXCEPTION in {phase}");
            // ex must not be null, since its members are read here without null checks.
            WriteRaw($"  Tipo: {ex.GetType().FullName}");
            WriteRaw($"  Mensaje: {ex.Message}");
            WriteStackTrace(ex);
            if (ex.InnerException != null)
                WriteRaw($"  InnerException: {ex.InnerException.GetType().Name}: {ex.InnerException.Message}");
        }

        // ─────────────────────────────────────────────
        // PRIVATE HELPERS
        // ─────────────────────────────────────────────

        private void LogNetworkState(string context)
        {
            try
            {
                var networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                WriteRaw($"  [{context}] Red disponible: {networkAvailable}");

                // Keeps only interfaces that are up and are not loopback.
                var interfaces = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(ni => ni.OperationalStatus == OperationalStatus.Up &&
                                 (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    .ToArray();

                WriteRaw($"  [{context}] Interfaces activas: {interfaces.Length}");
                // The count above covers all such interfaces, but at most five are listed.
                foreach (var ni in interfaces.Take(5))
                {
                    // Speed is in bits per second and the long division truncates, so 100,500,000
                    // shows as 100Mbps.
                    WriteRaw($"    - {ni.Name} ({ni.NetworkInterfaceType}): Speed={ni.Speed / 1_000_000}Mbps");
                }
            }
            catch (Exception ex)
            {
                WriteRaw($"  [{context}] Error al leer estado de red: {ex.Message}");
            }
        }

        /// <summary>
        /// Hosts whose connection pool state is dumped before suspend and right after resume.
        /// </summary>
        private static readonly string[] KnownHosts =
        {
            "https://cfdidownload.invoicecloud.example",
            "https://cryptogateway.invoicecloud.example",
            "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx"
        };

        private void LogServicePointState(string context)
        {
            foreach (var host in KnownHosts)
            {
                // Each host has its own try, so one failing lookup still lets the others be
                // logged.
                try
                {
                    // FindServicePoint returns the ServicePoint for the host's scheme, host and
                    // port, and creates one if none exists yet.
                    var sp = ServicePointManager.FindServicePoint(new Uri(host));
                    WriteRaw($"  [{context}] ServicePoint {host}:");
                    WriteRaw($"    CurrentConnections={sp.CurrentConnections}, IdleSince={sp.IdleSince:HH:mm:ss}");
                    // A LeaseTimeout of -1 is the default and means connections are never retired
                    // by age.
                    WriteRaw($"    ConnectionLimit={sp.ConnectionLimit}, LeaseTimeout={sp.ConnectionLeaseTimeout}ms");
                }
                catch (Exception ex)
                {
                    WriteRaw($"  [{context}] Error leyendo ServicePoint {host}: {ex.Message}");
                }
            }
        }

        private void WriteStackTrace(Exception ex)
        {
            // Nothing is written for a null exception, or for one never thrown, whose StackTrace
            // is null.
            if (ex == null || ex.StackTrace == null) return;
            // Splitting on both characters with RemoveEmptyEntries turns each CRLF into a single
            // break. Whitespace-only lines are skipped below and do not count toward the eight.
            var lines = ex.StackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var displayed = 0;
            foreach (var line in lines)
            {
                if (displayed >= 8) break; // Only first 8 lines
                var trimmed = line.Trim();
                if (!string.IsNullOrEmpty(trimmed))
                {
                    WriteRaw($"    {trimmed}");
                    displayed++;
                }
            }
        }

        private void WriteTimestamp(string label)
        {
            // Wall time, then milliseconds since construction, then the label, for example
            // [1530ms] [RESUME_COMPLETE] after the date stamp.
            WriteRaw($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [{_sessionStopwatch.ElapsedMilliseconds}ms] [{label}]");
        }

        private void WriteRaw(string line)
        {
            // When disabled, nothing is opened. The static flag holds the setting read at the last
            // construction.
            if (!_enabled) return;
            lock (_lock)
            {
                try
                {
                    // Opening and closing the file for each line means no handle is held across a
                    // suspend. Append with FileShare.ReadWrite lets the log be read while it
                    // grows.
                    using (var fs = new FileStream(_logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.WriteLine(line);
                        sw.Flush();
                        // Flush(true) forces the data to disk, so a crash right after still leaves
                        // the line.
                        fs.Flush(true);
                    }
                }
                catch
                {
                    // Silent — never crash from logger
                }
            }
        }

        public void Dispose()
        {
            // Repeated calls do nothing. The closing line is written before _disposed is set, and
            // from then on GetInstance builds a new instance instead of returning this one.
            if (_disposed) return;
            WriteRaw($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] Logger disposed. Ciclos totales: {_cycleCount}");
            _disposed = true;
        }
    }
}
