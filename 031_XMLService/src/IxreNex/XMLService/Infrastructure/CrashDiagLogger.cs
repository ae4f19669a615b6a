/*
 * Appends crash diagnostics to a crash-diag.log file when the EnableCrashDiagLog app setting is
 * on. Initialize must run first. It reads the switch once, chooses the folder, sets the path that
 * WriteRaw needs and writes a header, so public methods called earlier write nothing. Info,
 * Checkpoint, Heartbeat, Error and Fatal turn their input into timestamped lines and pass them to
 * WriteRaw, which appends them one at a time under the shared lock.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace IxreNex.XMLService.Infrastructure
{
    public static class CrashDiagLogger
    {
        /// <summary>
        /// Guards both Initialize and WriteRaw. C# locks are reentrant, so WriteRaw can take this
        /// lock again while Initialize already holds it to write the header, without blocking.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Stays null while logging is off or setup has failed, and WriteRaw then drops every line.
        /// </summary>
        private static string _logPath;
        private static bool _initialized;
        private static bool _enabled;

        public static void Initialize(string basePath = null)
        {
            // Fast path without the lock. The second check inside the lock keeps two racing
            // callers from writing the header twice.
            if (_initialized) return;

            lock (_lock)
            {
                if (_initialized) return;

                try
                {
                    bool enabled;
                    // Only a value that bool.TryParse reads as true turns logging on. A missing,
                    // empty or unparsable value leaves it off.
                    _enabled = bool.TryParse(ConfigurationManager.AppSettings["EnableCrashDiagLog"], out enabled) && enabled;
                    if (!_enabled)
                    {
                        // Marked initialized even when logging is off, so the setting is read only
                        // once per process.
                        _initialized = true;
                        return;
                    }

                    // Folder choice: the basePath argument, then the DbLocation setting, then the
                    // application base folder. Only null falls through to the next choice.
                    var dir = basePath
                        ?? ConfigurationManager.AppSettings["DbLocation"]
                        ?? AppDomain.CurrentDomain.BaseDirectory;

                    // Does nothing if the folder exists. If this throws, the catch leaves
                    // _initialized false and _logPath unset, so nothing is written and a later
                    // Initialize call tries again.
                    Directory.CreateDirectory(dir);
                    _logPath = Path.Combine(dir, "crash-diag.log");

                    WriteRaw("=== CRASH DIAGNOSTIC LOG ===");
                    WriteRaw("Inicio: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    WriteRaw("PID: " + System.Diagnostics.Process.GetCurrentProcess().Id);
                    WriteRaw("Usuario: " + Environment.UserName);
                    WriteRaw("Máquina: " + Environment.MachineName);
                    WriteRaw("Interactivo: " + Environment.UserInteractive);
                    WriteRaw("64-bit: " + Environment.Is64BitProcess);
                    WriteRaw(new string('=', 60));

                    _initialized = true;
                }
                catch
                {
                    // Never fail from diagnostic logger
                }
            }
        }

        public static void Info(string message)
        {
            if (!_enabled) return;
            WriteRaw(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [INFO] " + message);
        }

        public static void Checkpoint(string location)
        {
            if (!_enabled) return;
            WriteRaw(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [CHECKPOINT] " + location);
        }

        public static void Heartbeat(string context = "")
        {
            if (!_enabled) return;
            // The managed thread id lets heartbeats from different threads be told apart. The
            // default empty context leaves just the id.
            var msg = $"Thread=" + Thread.CurrentThread.ManagedThreadId + " " + context;
            WriteRaw(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [HEARTBEAT] " + msg);
        }

        public static void Error(string context, Exception ex)
        {
            if (!_enabled) return;
            WriteRaw(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [ERROR] " + context);
            // With a null ex, the null-conditional calls yield null and these lines end after the
            // label instead of throwing.
            WriteRaw("  Tipo: " + ex?.GetType().FullName);
            WriteRaw("  Mensaje: " + ex?.Message);
            if (ex?.InnerException != null)
                WriteRaw("  Inner: " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message);
            WriteRaw("  StackTrace: " + ex?.StackTrace);
        }

        public static void Fatal(string context, Exception ex)
        {
            if (!_enabled) return;
            WriteRaw("");
            WriteRaw("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            WriteRaw(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [FATAL] " + context);
            WriteRaw("  Tipo: " + ex?.GetType().FullName);
            WriteRaw("  Mensaje: " + ex?.Message);
            // Only two inner levels are named here. The ex.ToString() below still carries the full
            // chain with its stack traces.
            if (ex?.InnerException != null)
            {
                WriteRaw("  Inner: " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message);
                if (ex.InnerException.InnerException != null)
                    WriteRaw("  Inner2: " + ex.InnerException.InnerException.GetType().FullName + ": " + ex.InnerException.InnerException.Message);
            }
            WriteRaw("  StackTrace completo:");
            WriteRaw("  " + ex?.ToString());
            WriteRaw("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        private static void WriteRaw(string line)
        {
            // Lines arriving before Initialize has set a path, or while logging is off, are
            // dropped silently.
            if (string.IsNullOrEmpty(_logPath)) return;
            lock (_lock)
            {
                try
                {
                    // Opens the file for each line in Append mode, which creates it if missing.
                    // FileShare.ReadWrite lets others keep the file open meanwhile.
                    using (var fs = new FileStream(_logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(line);
                        sw.Flush();
                        // Flush(true) pushes the bytes through to disk, so a line written just
                        // before a crash stays in the file.
                        fs.Flush(true);
                    }
                }
                catch
                {
                    // Silent — never crash from logger
                }
            }
        }
    }
}
