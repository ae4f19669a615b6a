/*
 * Turns download request status summaries into table rows and runs a repeating timer whose period
 * adapts to discrepancies. Each tick awaits a reconciliation cycle, and AdjustInterval picks the
 * next period. Stop clears the running flag and the per-request state cache keyed by id, and
 * Dispose also empties that cache. Pause only halts the timer and keeps both.
 */
using System;
using System.Collections.Generic;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.Models.Connect;

namespace IxreNex.WF.Communication.DownloadService
{
    public sealed partial class DownloadReconciliationService : IDisposable
    {
        private readonly DownloadServiceProxy _downloadProxy;
        private readonly IDownloadFormHandler _formHandler;
        private readonly System.Timers.Timer _timer;
        private string _currentRfc;
        private Guid _currentCompanyGuid;
        private bool _isRunning;
        private bool _disposed;

        private const int DefaultIntervalMs = 20000;
        private const int FastIntervalMs = 15000;
        private const int SlowIntervalMs = 30000;
        /// <summary>
        /// Clean cycles left at the fast period after the latest discrepancy; reset to
        /// FastCyclesOnDiscrepancy whenever one is found.
        /// </summary>
        private int _fastCyclesRemaining = 0;
        private const int FastCyclesOnDiscrepancy = 3;

        private Dictionary<int, RequestStatusSummary> _lastKnownState = new Dictionary<int, RequestStatusSummary>();

        public DownloadReconciliationService(DownloadServiceProxy downloadProxy, IDownloadFormHandler formHandler)
        {
            _downloadProxy = downloadProxy ?? throw new ArgumentNullException(nameof(downloadProxy));
            _formHandler = formHandler ?? throw new ArgumentNullException(nameof(formHandler));
            // The 20-second default applies only until the first AdjustInterval call, which sets
            // either 15 or 30 seconds.
            _timer = new System.Timers.Timer(DefaultIntervalMs);
            _timer.AutoReset = true;
            // With AutoReset the timer raises Elapsed every period whether or not the previously
            // awaited cycle has finished.
            _timer.Elapsed += async (s, e) => await ExecuteReconciliationCycle();
        }


        public void Stop()
        {
            _isRunning = false;
            _timer.Stop();
            _lastKnownState.Clear();
        }

        public void Pause()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Example: a discrepancy sets the counter to 3 at 15 s. The next three clean cycles count
        /// it down to 2, 1 and 0 and stay at 15 s. The fourth clean cycle moves to 30 s.
        /// </summary>
        private void AdjustInterval(bool discrepanciesFound)
        {
            if (discrepanciesFound)
            {
                _fastCyclesRemaining = FastCyclesOnDiscrepancy;
                _timer.Interval = FastIntervalMs;
            }
            else if (_fastCyclesRemaining > 0)
            {
                _fastCyclesRemaining -= 1;
                _timer.Interval = FastIntervalMs;
            }
            else
            {
                _timer.Interval = SlowIntervalMs;
            }
        }

        private TableRowData BuildTableRowFromSummary(RequestStatusSummary summary)
        {
            string status = DetermineStatusFromSummary(summary);
            string progressText = BuildProgressText(summary);

            // The id is zero-padded to five digits, so 42 becomes 00042; the last flag is true
            // only when TotalDocumentos is above zero.
            var recordRow = new TableRowData(
                summary.Id.ToString("00000"),
                string.Empty,
                string.Empty,
                string.Empty,
                status,
                progressText,
                false,
                summary.TotalDocumentos > 0);

            return recordRow;
        }

        private string DetermineStatusFromSummary(RequestStatusSummary summary)
        {
            if (string.IsNullOrEmpty(summary.EstatusDescarga))
                return "Procesando";

            // Uppercasing lets the status match regardless of case.
            switch (summary.EstatusDescarga.ToUpperInvariant())
            {
                case "COMPLETADO":
                    if (summary.TotalDocumentos == 0)
                        return "Descarga completada , sin documentos";
                    else
                        return $"Descarga completada  {summary.TotalRecibidos + summary.TotalEmitidos} / {summary.TotalDocumentos}";
                case "ERROR":
                    return "Error de descarga";
                case "CANCELADO":
                    return "Interrumpido";
                case "INICIO":
                case "METADATA":
                case "CFDI":
                    // Example: 3 received plus 2 emitted with 10 total shows Solicitud procesada 5
                    // / 10; if either count is zero the row stays Procesando.
                    int tD = summary.TotalRecibidos + summary.TotalEmitidos;
                    if (tD > 0 && summary.TotalDocumentos > 0)
                        return $"Solicitud procesada {tD} / {summary.TotalDocumentos}";
                    return "Procesando";
                default:
                    return "Procesando";
            }
        }

        private string BuildProgressText(RequestStatusSummary summary)
        {
            string p = string.Empty;
            if (!string.IsNullOrEmpty(summary.ProgressEmitidos))
                p = summary.ProgressEmitidos;
            // Emitted comes first, so A and B give A/B; either one alone is returned as is, and
            // both empty give an empty string.
            if (!string.IsNullOrEmpty(summary.ProgressRecibidos))
                p = string.IsNullOrEmpty(p) ? summary.ProgressRecibidos : p + "/" + summary.ProgressRecibidos;
            return p;
        }

        public void Dispose()
        {
            // Repeated calls return early, so the timer is stopped and disposed only once.
            if (_disposed) return;
            _disposed = true;
            _timer.Stop();
            _timer.Dispose();
            _lastKnownState.Clear();
        }
    }
}
