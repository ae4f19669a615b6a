/*
 * Declares a SAT WS download worker for one request and package, with the same events, state and
 * ProcessDownload step as the platform worker.
 */
using System;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    /// <summary>
    /// Interfaz para el servicio de descarga por WS del SAT.
    /// </summary>
    public interface IWsSatDownloadService : ICancellableService
    {
        event EventHandler<XmlProgressEventArgs> OnError;
        event EventHandler<XmlProgressEventArgs> OnProcessStarted;

        DownloadRequest downloadRequest { get; }
        DownloadReqPackage Package { get; }
        bool IsRunning { get; }
        /// <summary>
        /// Write-only tuning values, the counterpart of the URL setters on IWsPlatDownloadService.
        /// </summary>
        int MetadataRetryMaxCount { set; }
        int WaitRequestTime { set; }
        ServiceKey ServiceKey { get; }

        Task<StepResponse> ProcessDownload();
    }
}
