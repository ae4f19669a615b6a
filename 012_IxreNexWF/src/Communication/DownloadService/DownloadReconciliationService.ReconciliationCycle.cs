using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models.Connect;

namespace IxreNex.WF.Communication.DownloadService
{
    /// <summary>
    /// Ciclo de conciliación: compara el estado de las solicitudes activas en el servicio con el
    /// último conocido y manda a la ventana la fila de cada una que cambió.
    /// </summary>
    public sealed partial class DownloadReconciliationService
    {
        public void Start(string rfc, Guid companyGuid)
        {
            if (_disposed)
            {
                return;
            }
            // A new company clears the known states, so its first cycle only records them and
            // sends no rows. Restarting the same company keeps them.
            if (_currentCompanyGuid != companyGuid)
            {
                _lastKnownState.Clear();
            }
            _currentRfc = rfc;
            _currentCompanyGuid = companyGuid;
            _isRunning = true;
            // Each start goes back to the default interval, undoing what AdjustInterval set
            // earlier.
            _timer.Interval = DefaultIntervalMs;
            _timer.Start();
        }

        private async Task ExecuteReconciliationCycle()
        {
            if (!_isRunning || _disposed)
            {
                return;
            }
            try
            {
                List<RequestStatusSummary> snapshot = await _downloadProxy.GetActiveRequestsSnapshot(_currentRfc, _currentCompanyGuid);
                // A null snapshot leaves both the known states and the interval as they were.
                if (snapshot == null)
                {
                    return;
                }
                bool discrepancies = false;
                foreach (RequestStatusSummary summary in snapshot)
                {
                    // When the Id is absent, known is null, which marks the request as seen for
                    // the first time.
                    if (_lastKnownState.TryGetValue(summary.Id, out RequestStatusSummary known) && SameState(known, summary))
                    {
                        continue;
                    }
                    // The first cycle only records the state; later changes are sent to the page.
                    if (known != null)
                    {
                        discrepancies = true;
                        await _formHandler.EvUpdateDownloadRecord(BuildTableRowFromSummary(summary));
                    }
                    // Storing the new summary means each change is sent only once. Requests that
                    // drop out of the snapshot stay in the dictionary.
                    _lastKnownState[summary.Id] = summary;
                }
                AdjustInterval(discrepancies);
            }
            catch (Exception ex)
            {
                // On an exception AdjustInterval is skipped and the interval stays as it was.
                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()} Error en la conciliación de descargas: {ex.Message}");
            }
        }

        /// <summary>
        /// Only these six fields count as a change. A difference anywhere else sends no row.
        /// </summary>
        private static bool SameState(RequestStatusSummary a, RequestStatusSummary b)
        {
            return a.EstatusDescarga == b.EstatusDescarga
                && a.TotalDocumentos == b.TotalDocumentos
                && a.TotalRecibidos == b.TotalRecibidos
                && a.TotalEmitidos == b.TotalEmitidos
                && a.ProgressEmitidos == b.ProgressEmitidos
                && a.ProgressRecibidos == b.ProgressRecibidos;
        }
    }
}
