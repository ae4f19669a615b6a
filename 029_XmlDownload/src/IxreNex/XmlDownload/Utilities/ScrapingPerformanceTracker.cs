/*
 * Times the phases of one scraping run (login, metadata, links and downloads) with one stopwatch
 * each, plus an overall stopwatch that runs from construction. It also collects document counts
 * and login details that the caller pushes in through setters. The caller brackets each phase with
 * its Start/Stop pair and calls WriteSummary once at the end. WriteSummary stops the overall timer
 * and logs a single Info line through WorkerLogger. That line holds the status, the per-phase
 * times, the counts and a shortened error text.
 */
using System;
using System.Diagnostics;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Utilities
{
    /// <summary>
    /// Rastrea tiempos por fase de un scrapping SAT y emite una linea compacta de resumen.
    /// Uso: cree una instancia al inicio, llame StopXxx() en cada fase, y WriteSummary() al final.
    /// </summary>
    public sealed class ScrapingPerformanceTracker
    {
        private readonly string _rfc;
        private readonly string _packageId;
        private readonly string _downloadGuid;
        private readonly Stopwatch _total;
        private readonly Stopwatch _login;
        private readonly Stopwatch _metadata;
        private readonly Stopwatch _links;
        private readonly Stopwatch _downloads;

        private int _docsTotal;
        private int _docsDownloaded;
        private int _docsPending;
        private int _docsWithoutLink;
        private bool _loginSuccess;
        private bool _sessionReused;
        private long _loginWaitMs;
        private int _pagesOpen;
        private string _errorMessage;
        private const int MAX_ERROR_LENGTH = 80;

        public ScrapingPerformanceTracker(string rfc, string packageId, string downloadGuid)
        {
            // Null arguments become "" or "0" so the summary string and the log call never receive
            // null for these values.
            _rfc = rfc ?? "";
            _packageId = packageId ?? "0";
            _downloadGuid = downloadGuid ?? "";
            _total = new Stopwatch();
            _login = new Stopwatch();
            _metadata = new Stopwatch();
            _links = new Stopwatch();
            _downloads = new Stopwatch();
            // Only the overall stopwatch starts here, so Total covers construction through
            // WriteSummary, including time between phases.
            _total.Start();
        }

        public void StartLogin() => _login.Start();

        public void StopLogin(bool success)
        {
            // Stopwatch.Stop pauses without resetting, so calling StartLogin/StopLogin again after
            // a retry adds to the same login time.
            _login.Stop();
            _loginSuccess = success;
            // Si login no tomo mucho (< 5s), probablemente se reuso sesion existente
            if (success && !_sessionReused && _login.ElapsedMilliseconds < 5000)
            {
                // A reused session is inferred from a successful login under 5000 ms; for example,
                // a successful login measured at 3200 ms is marked as reused. Once set, the flag
                // is never cleared, by this method or by SetSessionReused.
                _sessionReused = true;
            }
        }

        public void SetSessionReused() => _sessionReused = true;

        public void SetLoginWaitMs(long waitMs) => _loginWaitMs = waitMs;

        public void SetPagesOpen(int count) => _pagesOpen = count;

        public void StartMetadata() => _metadata.Start();

        public void StopMetadata(int docsFound)
        {
            _metadata.Stop();
            // Overwrites rather than adds, so only the count from the last StopMetadata call
            // appears in the summary.
            _docsTotal = docsFound;
        }

        public void SetDocumentStats(int pending, int withoutLink)
        {
            _docsPending = pending;
            _docsWithoutLink = withoutLink;
        }

        public void StartLinks() => _links.Start();
        public void StopLinks() => _links.Stop();

        public void StartDownloads() => _downloads.Start();
        public void StopDownloads(int downloaded)
        {
            _downloads.Stop();
            _docsDownloaded = downloaded;
        }

        public void SetError(string message) => _errorMessage = message;

        /// <summary>
        /// Reads the live elapsed time, so it also returns a value while the login stopwatch is
        /// still running.
        /// </summary>
        public double LoginElapsedSeconds => _login.ElapsedMilliseconds / 1000.0;
        public bool LoginSuccess => _loginSuccess;

        /// <summary>
        /// Escribe una linea resumen compacto al log con tiempos por fase.
        /// Llamar al final del metodo (en finally o al terminar).
        /// </summary>
        public void WriteSummary()
        {
            _total.Stop();

            var loginStr = _sessionReused
                ? "Login:" + FormatTime(_login.ElapsedMilliseconds) + "(reuso)"
                : "Login:" + FormatTime(_login.ElapsedMilliseconds);

            // An error message takes priority over a login failure. Because _loginSuccess defaults
            // to false, a run that never calls StopLogin(true) reports LOGIN_FAIL even when
            // nothing else went wrong.
            var status = !string.IsNullOrEmpty(_errorMessage)
                ? "ERROR"
                : (!_loginSuccess ? "LOGIN_FAIL" : "OK");

            var summary = "[PERF] " + status +
                " | DL:" + _downloadGuid +
                " | Total:" + FormatTime(_total.ElapsedMilliseconds) + " " +
                loginStr +
                " Metadata:" + FormatTime(_metadata.ElapsedMilliseconds) +
                " Links:" + FormatTime(_links.ElapsedMilliseconds) +
                " Descargas:" + FormatTime(_downloads.ElapsedMilliseconds) +
                " | " +
                string.Format("Docs:{0}/{1} Pend:{2} SinLink:{3} | ",
                    _docsDownloaded, _docsTotal, _docsPending, _docsWithoutLink) +
                string.Format("Pages:{0} Reuso:{1}", _pagesOpen, _sessionReused ? "Si" : "No");

            if (!string.IsNullOrEmpty(_errorMessage))
            {
                // Longer messages are cut to their first 80 characters and get "..." appended; a
                // 100-character message becomes 83 characters.
                var err = _errorMessage.Length > MAX_ERROR_LENGTH
                    ? _errorMessage.Substring(0, MAX_ERROR_LENGTH) + "..."
                    : _errorMessage;
                // Limpiar caracteres de control
                err = err.Replace("\r", "").Replace("\n", " ");
                // Appended only when an error was set, so successful runs end at the Pages/Reuso
                // section.
                summary += " | Err:" + err;
            }
            
            WorkerLogger.Instance.Scraping(WorkerLogLevel.Info, _rfc, _packageId, summary);
        }

        private static string FormatTime(long ms)
        {
            // Durations below one minute print as whole milliseconds (59999 gives "59999ms"); from
            // 60000 ms up they print as seconds with one decimal (75432 gives "75.4s").
            if (ms < 60000)
                return string.Format("{0}ms", ms);
            return string.Format("{0:F1}s", ms / 1000.0);
        }
    }
}
