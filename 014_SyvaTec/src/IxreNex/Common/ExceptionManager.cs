/*
 * Turns exceptions into short coded messages for the caller and writes timestamped entries to
 * daily log files. ManageException picks the message from the exception type, its inner exceptions
 * or status digits in its text, then calls Log. Log queues a formatted entry and, on its first
 * call, starts one background loop. That loop drains the queue every half second and appends to
 * the current file, moving to a numbered file once the current one is full. When the day changes,
 * it also deletes files dated outside the retention window.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SyvaTec.Utils;

namespace IxreNex.Common
{
    public static class ExceptionManager
    {
        #region Private Fields

        /// <summary>
        /// Filled by any thread in Log and emptied only by the single worker loop, so callers never
        /// wait on file I/O.
        /// </summary>
        private readonly static ConcurrentQueue<string> _logQueue = new ConcurrentQueue<string>();
        // In the system's separators: under Mono, a folder C: beside the working folder's files.
        private readonly static string _logPath = "C:\\DescargasSyvaTec\\Bitacoras servicios".Replace('\\', Path.DirectorySeparatorChar);
        private static readonly object _logInitLock = new object();
        /// <summary>
        /// Set once under _logInitLock, so ProcessLogQueue is started at most once per process.
        /// </summary>
        private static bool _logWorkerStarted = false;
        /// <summary>
        /// Used only by GetCurrentLogFile on the worker loop; the empty start value makes the first
        /// write of each run trigger a purge.
        /// </summary>
        private static string _ultimoDiaProcesado = "";
        /// <summary>
        /// Size is checked before each append, so a file can end up larger than this by its last
        /// entry.
        /// </summary>
        private const long MaxFileSizeBytes = 10 * 1024 * 1024; // 10 MB
        private const int MaxRetentionDays = 30;

        /// <summary>
        /// Codes missing here, such as 404, 500 or 900, are returned by GetErrorMessage as the bare
        /// number.
        /// </summary>
        private static readonly Dictionary<int, string> _errors = new Dictionary<int, string>()
        {
            { 400, "No se pudo establecer la comunicación, verifique que tenga conexión con Internet" },
            { 401, "Problemas al autenticar petición, @code@ - @error@" },
            { 600, "El servicio no está disponible, inténtelo más tarde" },
            { 601, "No se pudo procesar la solicitud, @code@ - @error@" },
            { 602, "Desconocido" }
        };

        /// <summary>
        /// Not anchored, so it also matches rollover names such as
        /// Orchestrator_log_&lt;yyyyMMdd&gt;_2.txt and captures only the eight date digits.
        /// </summary>
        private static readonly Regex _fechaRegex = new Regex(@"Orchestrator_log_(\d{8})");

        #endregion Private Fields

        #region Public Methods
        /// <summary>
        /// Logs the message with the full exception text; 900 has no table entry, so the result is
        /// the string "900".
        /// </summary>
        public static string ManageException(Exception ex)
        {
            Log(ex.Message, ex.ToString());
            return GetErrorMessage(900);
        }
        /// <summary>
        /// Creates an error string message with code
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="extraInfo"></param>
        /// <returns></returns>
        public static string ManageException(Exception ex, string extraInfo, string rename = "")
        {
            if (ex != null)
            {
                var stackTrace = new StackTrace(ex, true);
                // Frame 0 is the method where the exception was thrown; without file and line
                // information, GetFileLineNumber yields 0.
                var frame = stackTrace.GetFrame(0);
                var method = frame?.GetMethod()?.Name ?? "Método desconocido";
                var lineNumber = frame?.GetFileLineNumber() ?? 0;

                string header = string.Format("[Método: {0}, Línea: {1}, ExtraInfo: {2}]", method, lineNumber, extraInfo);
                string[] parts = new[] { extraInfo, header };
                extraInfo = string.Join(" ", parts);

                // Revisar si se trata de una CustomException
                CustomException cEx = ex as CustomException;
                // A CustomException returns its own code and text and ignores the header built
                // above.
                if (cEx != null)
                {
                    if ((cEx.ExtraInfo != null) &&
                        !string.IsNullOrWhiteSpace(cEx.ExtraInfo))
                    {
                        Log(cEx.Message, cEx.ExtraInfo, rename);
                    }
                    return cEx.Code + " - " + cEx.Message;
                }
                else if (ex.InnerException != null)
                {
                    // The outer message is not logged, only the innermost one; rename is not
                    // passed on, so the inner call uses its empty default.
                    return ManageException(ex.InnerException, extraInfo);
                }
                else
                {
                    // Registrar el log
                    Log(ex.Message, extraInfo, rename);

                    // These are substring tests checked in this order, so "status 1400", or a text
                    // holding both 400 and 404, takes this first branch. That branch returns a
                    // Detail field when present, otherwise "404".
                    if (ex.Message.Contains("400"))
                        return GetErrorMessageDetail(ex.Message, 404);
                    else if (ex.Message.Contains("402"))
                        return GetErrorMessageDetail(ex.Message, 402);
                    else if (ex.Message.Contains("404"))
                        return GetErrorMessage(404);
                    else if (ex.Message.Contains("401"))
                        return GetErrorMessage(401);
                    else if (ex.Message.Contains("500"))
                        return GetErrorMessage(500);
                    else
                    {
                        // An unmatched message still yields its Detail field if present, else "602
                        // - Desconocido.".
                        return GetErrorMessageDetail(ex.Message, 602);
                    }
                }
            }
            else
            {
                if (ex == null)
                {
                    // The caller's extraInfo becomes the logged message, with an empty Extra Info
                    // part.
                    Log(extraInfo, "", rename);
                }
                return GetErrorMessage(602);
            }
        }
        #endregion Public Methods

        #region Private Method

        /// <summary>
        /// Get the error message by code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private static string GetErrorMessage(int code)
        {
            if (_errors.ContainsKey(code))
            {
                // For 600 this yields "600 - El servicio no está disponible, inténtelo más
                // tarde."; the stored text is inserted as it is.
                return string.Format("{0} - {1}.", code, _errors[code]);
            }
            return string.Format("{0}", code);
        }

        private static string GetErrorMessageDetail(string message, int code)
        {
            // This format corresponds to the valid response for InvoicingDeliveryWebService request execution, but status code 400
            // message = {"Code":2,"Message":"El nombre del emisor que se encuentra registrado en el certificado es diferente al registrado en el Regimen Fiscal ante el SAT por lo tanto no se puede validar.","InternalErrorCode":3006,"Valid":false}
            int startText = message.IndexOf("Detail\":\"");
            if (startText < 0)
            {
                return GetErrorMessage(code);
            }
            // Skips the nine characters of Detail":" so the rest starts at the value; for
            // {"Detail":"Sin saldo"} the method returns Sin saldo with no code prefix.
            message = message.Substring(startText + 9);
            int endText = message.IndexOf("\"");
            // A value with no closing quote falls back to the coded table message.
            if (endText < 0)
            {
                return GetErrorMessage(code);
            }
            return message.Substring(0, endText);
        }

        /// <summary>
        /// Log the message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="extraInfo"></param>
        private static void Log(string message, string extraInfo, string rename = "")
        {
            // The flag check and set happen together under the lock, so concurrent first calls
            // cannot start two loops.
            lock (_logInitLock)
            {
                if (!_logWorkerStarted)
                {
                    _logWorkerStarted = true;
                    _ = Task.Run(ProcessLogQueue);
                }
            }
            // The timestamp is taken when Log is called, not when the worker writes the entry.
            string logMessage = string.Format("{0:yyyy-MM-dd HH:mm:ss} - {1}\r\nExtra Info: {2}",
            DateTime.Now, message, extraInfo);

            _logQueue.Enqueue(logMessage);
        }

        private static async Task ProcessLogQueue()
        {
            Directory.CreateDirectory(_logPath);

            while (true)
            {
                try
                {
                    // GetCurrentLogFile is called for each entry, so a day change or a full file
                    // takes effect between two entries of the same batch.
                    while (_logQueue.TryDequeue(out string log))
                    {
                        File.AppendAllText(GetCurrentLogFile(), log + Environment.NewLine);
                    }
                }
                catch { }

                // After any exception the drain pass ends, and the loop waits before taking what
                // remains in the queue.
                await Task.Delay(500);
            }
        }

        private static string GetCurrentLogFile()
        {
            string diaHoy = DateTime.Now.ToString("yyyyMMdd");
            string baseName = "Orchestrator_log_" + diaHoy;

            int index = 0;
            string path;

            // Runs the purge once per calendar day, on the first entry written that day.
            if (_ultimoDiaProcesado != diaHoy)
            {
                _ultimoDiaProcesado = diaHoy;
                EliminarArchivosAntiguos();
            }

            do
            {
                // Index 0 gives the plain name, then _1, _2. For example, a base file of
                // 10,485,760 bytes is full, so the entry goes to _1 if that file is missing or
                // smaller.
                string suffix = index == 0 ? "" : $"_{index}";
                path = Path.Combine(_logPath, baseName + suffix + ".txt");

                if (!File.Exists(path))
                    return path;

                var info = new FileInfo(path);
                // Full files are skipped, never truncated; the loop stops at the first missing or
                // not-yet-full file.
                if (info.Length < MaxFileSizeBytes)
                    return path;

                index++;
            } while (true);
        }

        private static string ExtraerFechaDelNombre(string nombreArchivo)
        {
            var match = _fechaRegex.Match(nombreArchivo);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return null;
        }

        private static void EliminarArchivosAntiguos()
        {
            try
            {
                // A file dated 31 days ago is deleted; one dated exactly 30 days ago is kept,
                // since the comparison is strict.
                var fechaLimite = DateTime.Today.AddDays(-MaxRetentionDays);
                var archivosLog = Directory.GetFiles(_logPath, "Orchestrator_log_*.txt");
                var archivosAEliminar = archivosLog.Where(archivo =>
                {
                    var nombreArchivo = Path.GetFileName(archivo);
                    var fechaStr = ExtraerFechaDelNombre(nombreArchivo);

                    // Names whose digits are not a valid date fail TryParseExact and are kept.
                    return fechaStr != null &&
                           DateTime.TryParseExact(fechaStr, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out DateTime fecha) &&
                           fecha < fechaLimite;
                }).ToList();

                foreach (var archivo in archivosAEliminar)
                {
                    // Each delete is tried on its own, so one file that cannot be removed does not
                    // stop the others.
                    try
                    {
                        File.Delete(archivo);
                    }
                    catch { }
                }
            }
            catch { }
        }
        #endregion Private Method
    }
}
