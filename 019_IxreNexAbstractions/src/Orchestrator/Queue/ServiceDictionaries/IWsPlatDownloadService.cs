/*
 * Declares a platform download worker for one request and package: it raises error and start
 * events, reports IsRunning, and runs one ProcessDownload step.
 */
using System;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    /// <summary>
    /// Interfaz para descargas de plataformas (SOLO Types 1, 2, 4, 7).
    /// </summary>
    public interface IWsPlatDownloadService : ICancellableService
    {
        event EventHandler<XmlProgressEventArgs> OnError;
        event EventHandler<XmlProgressEventArgs> OnProcessStarted;

        DownloadRequest downloadRequest { get; }
        DownloadReqPackage Package { get; }
        bool IsRunning { get; }
        ServiceKey ServiceKey { get; }

        Task<StepResponse> ProcessDownload();
        /// <summary>
        /// Write-only: callers set the API and crypto URLs but cannot read them back through this
        /// interface.
        /// </summary>
        string UrlApi { set; }
        string UrlCripto { set; }
    }
}
