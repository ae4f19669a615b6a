/*
 * Declares a scraping worker bound to one request and package. It has error and start events,
 * separate download and metadata steps that return StepResponse, both awaitable and void stop
 * paths, and a Playwright kill.
 */
using System;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    public interface IScrapingDictionary : ICancellableService
    {
        event EventHandler<XmlProgressEventArgs> OnError;
        event EventHandler<XmlProgressEventArgs> OnProcessStarted;
        DownloadRequest downloadRequest { get; }
        DownloadReqPackage Package { get; }
        bool IsRunning { get; }
        ServiceKey ServiceKey { get; }

        Task<StepResponse> ProcessDownload();
        Task<StepResponse> ProcessPackageMetadata(int scrappTotalRequest);
        Task StopProcessAsync();
        void KillPlaywright();
        void RaiseCFDIDownloadedEvent(DownloadRequest request, bool increaseScrapCount = false, bool limitReached = false);
        /// <summary>
        /// Synchronous counterpart of StopProcessAsync.
        /// </summary>
        void StopProcess();
    }
}
