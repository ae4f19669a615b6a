using System;
using System.IO;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// File-based activity logger for the Windows Forms client.
    /// Writes timestamped entries to a daily log file in the service logs directory.
    ///
    /// Call <see cref="Log"/> anywhere in the forms-level code (no UI required).
    /// </summary>
    internal static class UIPerfLogger
    {
        private static readonly object _lock = new object();
        private static readonly string _logDir =
            Path.Combine(@"C:\DescargasSyvaTec", "Bitacoras servicios");

        public static void Log(string message)
        {
            try
            {
                // The directory is checked on every call, so deleting it while the app runs does
                // not stop logging.
                if (!Directory.Exists(_logDir))
                    Directory.CreateDirectory(_logDir);

                // Local time picks the file, so entries after midnight go to the next day's file,
                // e.g. ui-perf-2024-05-02.log.
                string fileName = string.Format("ui-perf-{0:yyyy-MM-dd}.log", DateTime.Now);
                string filePath = Path.Combine(_logDir, fileName);
                string entry    = string.Format("[{0:HH:mm:ss.fff}] {1}{2}",
                                    DateTime.Now, message, Environment.NewLine);

                // The lock only serialises writers inside this process; another process appending
                // to the same file is not covered.
                lock (_lock)
                {
                    File.AppendAllText(filePath, entry);
                }
            }
            catch { /* no bloquear por fallo de logging */ }
        }
    }
}
