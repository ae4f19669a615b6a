using System;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Interfaz de coordinación de descargas CFDI.
    /// Actúa como FACADE — delega a servicios especializados que implementan
    /// SRP + DIP: IDownloadQueryService, ISatRequestPipelineService, de enqueue.
    /// </summary>
    public interface IDownloadOrchestrator
    {
        /// <summary>
        /// Raised so a view can refresh only when the changed request is the one on screen.
        /// </summary>
        event System.EventHandler<CFDIDownloadedEventArgs> OnRefreshDetailIfCurrentRequest;
        event System.EventHandler<CFDIDownloadedEventArgs> OnUpdateMasterAndDetail;
        event System.EventHandler<CFDIDownloadedEventArgs> OnUpdateDownload;
        /// <summary>
        /// Receives a set of FIEL errors found during automatic downloads.
        /// </summary>
        event FielValidatorErrorEventHandler OnFielValidatorError;

        /// <summary>
        /// IsInstalled is passed at start so start-up can differ on an installed setup.
        /// </summary>
        Task StartThread(bool IsInstalled);
        /// <summary>
        /// Stops the download processing started by StartThread.
        /// </summary>
        Task StopProcess();
        /// <summary>
        /// One check pass, meant to be called on a timer.
        /// </summary>
        Task PeriodicCheck();

        /// <summary>
        /// Encola una solicitud SAT en la cola adecuada (Low/High/Urgent/Platforms).
        /// </summary>
        Task<ProcessParameter> ProcessDownload(CfdiDownloadParameter requestConfig, bool Automatica = false);

        /// <summary>
        /// Cancels one request object; CancelDownloadRequest cancels the whole group by id.
        /// </summary>
        Task CancelRequest(DownloadRequest request);

        /// <summary>
        /// Cancela todo el grupo de request: todos sus paquetes en paralelo (SAT + platform).
        /// </summary>
        Task CancelDownloadRequest(string RFC, Guid guidCompany, int id);
    }
}
