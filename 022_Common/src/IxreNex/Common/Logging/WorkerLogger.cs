using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Threading;

namespace IxreNex.Common.Logging
{
    /// <summary>
    /// Bitácora de los workers (ORCH, SCRAP, WSSAT, WSPLAT, MIGRATION): una línea por evento en
    /// "{DbLocation}\Bitacoras servicios\worker-{fecha}.log".
    /// Para habilitar: agregar en App.config
    ///   &lt;add key="EnableWorkerLog" value="true" /&gt;
    /// Sin esa clave no se escribe nada e IsEnabled devuelve false.
    /// </summary>
    public sealed class WorkerLogger : IWorkerLogger
    {
        /// <summary>
        /// ExecutionAndPublication runs the constructor only once, even when several threads read
        /// Instance together. App.config is read a single time, so later changes to EnableWorkerLog
        /// or DbLocation have no effect until the process restarts.
        /// </summary>
        private static readonly Lazy<WorkerLogger> _lazy =
            new Lazy<WorkerLogger>(() => new WorkerLogger(), LazyThreadSafetyMode.ExecutionAndPublication);

        private readonly object _lock = new object();
        private readonly bool _enabled;
        private readonly string _logDir;

        public static WorkerLogger Instance => _lazy.Value;

        private WorkerLogger()
        {
            var enabledStr = ConfigurationManager.AppSettings["EnableWorkerLog"];
            // A missing key or a value that does not parse counts as false. bool.TryParse ignores
            // case and surrounding spaces, so "True" also enables logging.
            _enabled = bool.TryParse(enabledStr, out bool e) && e;

            // When logging is disabled, _logDir stays null. That is harmless because Write returns
            // at IsEnabled before it uses the folder.
            if (!_enabled) return;

            // The ?? only replaces a missing key. An empty DbLocation value is kept and combined
            // as is.
            var dbLocation = ConfigurationManager.AppSettings["DbLocation"]
                ?? AppDomain.CurrentDomain.BaseDirectory;
            _logDir = Path.Combine(dbLocation, "Bitacoras servicios");

            // A failure to create the folder is ignored here. Every later write then fails inside
            // Write's own catch.
            try { Directory.CreateDirectory(_logDir); } catch { }
        }

        /// <summary>
        /// Los llamadores lo consultan antes de armar mensajes costosos de un canal.
        /// </summary>
        public bool IsEnabled(string canal) => _enabled && !string.IsNullOrEmpty(canal);

        // ── Mensajes libres por canal ──

        public void Scraping(WorkerLogLevel nivel, string rfc, string packageId, string mensaje)
            => Write(nivel, WorkerChannel.Scraping, rfc, packageId, mensaje);

        public void WsPlat(WorkerLogLevel nivel, string rfc, string packageId, string mensaje)
            => Write(nivel, WorkerChannel.WsPlat, rfc, packageId, mensaje);

        public void WsSat(WorkerLogLevel nivel, string rfc, string packageId, string mensaje)
            => Write(nivel, WorkerChannel.WsSat, rfc, packageId, mensaje);

        // ── IWorkerLogger ──

        public void WorkerStarted(string rfc, int packageId, string canal, string detalle = null)
            => Write(WorkerLogLevel.START, canal, rfc, packageId.ToString(), detalle);

        public void StepCompleted(string rfc, int packageId, string canal, string paso, string detalle = null)
            => Write(WorkerLogLevel.STEP, canal, rfc, packageId.ToString(), Join(paso, detalle));

        public void StepFailed(string rfc, int packageId, string canal, string paso, string error, Exception ex = null)
            => Write(WorkerLogLevel.ERROR, canal, rfc, packageId.ToString(), Join(paso, error, ex?.ToString()));

        /// <summary>
        /// TotalSeconds is formatted with one decimal in the current culture. For example, 2.35 s
        /// becomes "Duración:2.4s" or "2,4s", depending on the culture.
        /// </summary>
        public void WorkerCompleted(string rfc, int packageId, string canal, TimeSpan duracion, string resumen = null)
            => Write(WorkerLogLevel.DONE, canal, rfc, packageId.ToString(), Join($"Duración:{duracion.TotalSeconds:F1}s", resumen));

        public void WorkerFailed(string rfc, int packageId, string canal, TimeSpan duracion, string error, Exception ex = null)
            => Write(WorkerLogLevel.FATAL, canal, rfc, packageId.ToString(), Join($"Duración:{duracion.TotalSeconds:F1}s", error, ex?.ToString()));

        public void WorkerCancelled(string rfc, int packageId, string canal, string motivo = null)
            => Write(WorkerLogLevel.CANCEL, canal, rfc, packageId.ToString(), motivo);

        public void WorkerTimeout(string rfc, int packageId, string canal, string operacion, int timeoutMs)
            => Write(WorkerLogLevel.TIMEOUT, canal, rfc, packageId.ToString(), $"{operacion} Límite:{timeoutMs}ms");

        public void WorkerRetry(string rfc, int packageId, string canal, string operacion, int intento, int maxIntentos, string motivo)
            => Write(WorkerLogLevel.RETRY, canal, rfc, packageId.ToString(), Join($"{operacion} Intento:{intento}/{maxIntentos}", motivo));

        public void WorkerMetrics(string rfc, int packageId, string canal, int documentosProcesados, int documentosFallidos, int documentosTotal)
            => Write(WorkerLogLevel.METRICS, canal, rfc, packageId.ToString(),
                $"Procesados:{documentosProcesados} Fallidos:{documentosFallidos} Total:{documentosTotal}");

        /// <summary>
        /// rfc and packageId are null here, so the line carries no RFC: or PKG: tag.
        /// </summary>
        public void Infrastructure(string canal, string componente, string evento, string detalle = null)
            => Write(WorkerLogLevel.INFRA, canal, null, null, Join($"[{componente}]", evento, detalle));

        public void CycleSummary(int ciclo, int paquetesEnCola, int workersActivos, int erroresEnCiclo, TimeSpan duracionCiclo)
            => Write(WorkerLogLevel.METRICS, WorkerChannel.Orchestrator, null, null,
                $"Ciclo:{ciclo} EnCola:{paquetesEnCola} Workers:{workersActivos} Errores:{erroresEnCiclo} Duración:{duracionCiclo.TotalSeconds:F1}s");

        /// <summary>
        /// Null and empty parts are skipped, with one space between the rest. For example,
        /// Join("Descarga", null, "ok") gives "Descarga ok". If every part is empty the result is
        /// "", and Write then omits the message.
        /// </summary>
        private static string Join(params string[] partes)
        {
            var sb = new StringBuilder();
            foreach (var parte in partes)
            {
                if (string.IsNullOrEmpty(parte)) continue;
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(parte);
            }
            return sb.ToString();
        }

        private void Write(WorkerLogLevel nivel, string canal, string rfc, string packageId, string mensaje)
        {
            // A null or empty channel drops the line even when logging is enabled.
            if (!IsEnabled(canal)) return;

            var line = new StringBuilder();
            // Example line: "[...] [STEP] [ORCH] RFC:X PKG:12 paso detalle". The RFC, PKG and
            // message parts appear only when they are non-empty.
            line.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [{nivel.ToString().ToUpperInvariant()}] [{canal}]");
            if (!string.IsNullOrEmpty(rfc)) line.Append($" RFC:{rfc}");
            if (!string.IsNullOrEmpty(packageId)) line.Append($" PKG:{packageId}");
            if (!string.IsNullOrEmpty(mensaje)) line.Append(' ').Append(mensaje);

            // Un archivo por día; el lock evita que se mezclen líneas de distintos workers.
            lock (_lock)
            {
                // Any I/O or encoding error drops this one line silently, so logging never throws
                // back into a worker.
                try
                {
                    // The date is read again under the lock. A line stamped just before midnight
                    // can therefore land in the next day's file.
                    var filePath = Path.Combine(_logDir, $"worker-{DateTime.Now:yyyy-MM-dd}.log");
                    // FileShare.ReadWrite lets other processes read or append while the file is
                    // open. _lock only serializes writers inside this process.
                    using (var fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.WriteLine(line.ToString());
                    }
                }
                catch { }
            }
        }
    }
}
