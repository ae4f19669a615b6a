/*
 * Appends one text entry per call to a daily file in a Logs folder beside the entry assembly, and
 * falls back to LogBackup.txt in the temp folder when that write fails. WriteLog first flattens
 * the exception chain into the shared static buffer, then formats the entry, then appends it under
 * a process-wide lock. Errors raised while writing are swallowed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace IxreNex.Logger
{
    /// <summary>
    /// Clase de log estándar.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Mensaje base del archivo Log.
        /// </summary>
        private const string baseLoggerMessage = "No fue posible establecer conexión con el servicio de SACI, por favor verifique que el servicio esté iniciado y funcionando correctamente.";

        /// <summary>
        /// Constructor.
        /// </summary>
        public Logger()
        {

        }

        /// <summary>
        /// Reset at the start of each WriteLog call and filled by getExceptionDetails.
        /// </summary>
        private static StringBuilder detailMessages;
        private static readonly object _logLock = new object();

        /// <summary>
        /// Descripción detallada del error.
        /// </summary>
        /// <param name="ex">Excepción ocurrida en el ensamblado.</param>
        private static void getExceptionDetails(Exception ex)
        {
            // Walks from outer to inner, appending each Message with no separator: an outer "A"
            // wrapping an inner "B" yields "AB".
            if (ex != null)
            {
                detailMessages.Append(ex.Message);

                if (ex.InnerException != null)
                {
                    getExceptionDetails(ex.InnerException);
                }
            }
        }

        /// <summary>
        /// Escribe mensaje personalizado en log.
        /// </summary>
        /// <param name="message">Mensaje personalizado para errores claros.</param>
        /// <param name="ex">Excepción del ensamblado.</param>
        public static void WriteLog(LoggerType loggerType, string message, MethodBase method, Exception ex, string rename = "")
        {
            detailMessages = new StringBuilder();

            // Collected before the entry is built, so the exception text is written with it.
            try
            {
                getExceptionDetails(ex);
            }
            catch
            { }

            // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss stamp; the details get a leading
            // space only when present, so a null exception adds nothing.
            string messageToLog = string.Format("{0}{1}-{2}: {4}{5}",
                                                Environment.NewLine,
                                                loggerType.ToString(),
                                                DateTime.Now.ToString("s"),
                                                method != null ? method.Name : "",
                                                message,
                                                detailMessages.Length > 0 ? " " + detailMessages.ToString() : "");
            try
            {
                // GetEntryAssembly can return null in some hosts; the exception that follows sends
                // the entry to the backup file.
                string logFilePath = Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, "Logs");


                if (!Directory.Exists(logFilePath))
                {
                    Directory.CreateDirectory(logFilePath);
                }

                // One file per day: "Log", then day, month and four-digit year, then rename, so a
                // rename of "_svc" writes to a separate daily file.
                string logFileName = string.Format("Log{0:ddMMyyyy}{1}.txt", DateTime.Now, rename);// Archivo de log.

                string logFile = Path.Combine(logFilePath, logFileName);

                lock (_logLock)
                {
                    File.AppendAllText(logFile, messageToLog);
                }
            }
            catch (Exception logEx)
            {
                try
                {
               
                    // The backup entry repeats the original text, followed by the reason the main
                    // write failed.
                    string backupLogFile = Path.Combine(Path.GetTempPath(), "LogBackup.txt");
                    string errorMessage = $"{messageToLog}ERROR logging to main log: {logEx.Message}{Environment.NewLine}";

                    File.AppendAllText(backupLogFile, errorMessage);
                }
                catch
                {
                    
                }
            }


        }

    }
}
