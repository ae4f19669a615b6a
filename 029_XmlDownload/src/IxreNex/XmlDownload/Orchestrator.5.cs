/*
 * Coordinates XML download work by delegating to injected services: query methods pass straight
 * through to the metadata, query and company services, and request lookups resolve the company
 * first. A scrap-request counter is read, or created and saved on first use. Completed ADD
 * synchronizations trigger a refresh of every affected request, and platform errors caused by an
 * invalid FIEL push the package and its request into an error state. Every dependency is a
 * readonly field set once in the constructor and shared by all partial parts of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Utils;
using IxreNex.Abstractions.Common;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Configuration;
using IxreNex.Abstractions.DataStorage;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.XmlDownload;
using IxreNex.Add.Schemas.ADD_CFDI;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Entities;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Enums;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Entities;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.XmlDownload.PlatformCFDI.Entities;
using IxreNex.XmlDownload.SAT;
using IxreNex.XmlDownload.SAT.Entities;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Orquestador principal del Engine XML-Online.
    /// Implementa IOrchestrator, IDownloadOrchestrator e IDownloadQueryService.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        // ====================================================
        // INFRAESTRUCTURA INTERNA (InternalsVisibleTo XmlDownloadIntegracionTest)
        // Cada servicio implementa su Start() correspondiente.
        // ====================================================
        internal readonly IProcessManagerService _processManager;
        internal readonly IManagingService _managingService;
        internal readonly ISatManagingService _sATManagingService;
        internal readonly IPlatformCFDIService _platformCFDIService;
        private readonly IPlatformCancelService _platformCancelService;
        private readonly IPlatformStatusService _platformStatusService;
        private readonly IStorageFacade _storageFacade;
        private readonly IPackageStateEvaluator _stateEval;

        // ====================================================
        // DOWNLOAD AOOD OUTBOX GENERATOR — delegación SoC.
        // ====================================================
        private readonly IDownloadOutboxGeneratorService _download;
        /// <summary>
        /// Used here only for reads (company, request and last scrap request); every write in this
        /// part goes through _storageFacade instead.
        /// </summary>
        private readonly IStorageQueryFacade _storageQueryFacade;
        // ====================================================
        // ADD 2.0 — DOWNLOAD SYNCHRONIZER (JOB RUNNER)
        // ====================================================
        private readonly IxreNex.ADD.Client.Services.IAddSynchronizer _addSynchronizer;
        private readonly IAddMetadataService _addMetadataService;
        /// <summary>
        /// The class implements IDownloadQueryService itself but answers those calls through this
        /// injected instance, so behaviour depends entirely on what is supplied.
        /// </summary>
        private readonly IDownloadQueryService _queryService;
        private readonly ICompanyManager _companyManager;



        /// <summary>
        /// Stores each argument without validation; a null dependency only surfaces when a method
        /// that uses it runs.
        /// </summary>
        public Orchestrator(
            IProcessManagerService processManager,
            IManagingService managingService,
            ISatManagingService satManagingService,
            IPlatformCFDIService platformCFDIService,
            IPlatformCancelService platformCancelService,
            IPlatformStatusService platformStatusService,
            IStorageFacade storageFacade,
            IDownloadQueryService queryService,
            IxreNex.ADD.Client.Services.IAddSynchronizer addSynchronizer,
            IDownloadOutboxGeneratorService download,
            IAddMetadataService addMetadataService,
            ICompanyManager companyManager,
            IPackageStateEvaluator stateEval,
            IStorageQueryFacade storageQueryFacade)
        {
            _processManager = processManager;
            _managingService = managingService;
            _sATManagingService = satManagingService;
            _platformCFDIService = platformCFDIService;
            _platformCancelService = platformCancelService;
            _platformStatusService = platformStatusService;
            _storageFacade = storageFacade;
            _queryService = queryService;
            _addSynchronizer = addSynchronizer;
            _download = download;
            _addMetadataService = addMetadataService;
            _companyManager = companyManager;
            _stateEval = stateEval;
            _storageQueryFacade = storageQueryFacade;
        }


        #region IDownloadOrchestrator

        /// <summary>
        /// Returns the metadata service's list for the company as is, with no filtering or copying.
        /// </summary>
        public async Task<List<string>> ListarCertificadosAsync(Guid CompanyGuid)
        {
            return await _addMetadataService.GetListResp(CompanyGuid);
        }

        /// <summary>
        /// The nullable result is passed through unchanged, so callers must handle a missing
        /// maximum date.
        /// </summary>
        public async Task<DateTime?> MaxDateAsync(string RFC, Guid guidCompany)
        {
            return await _queryService.GetMaxFechaFinal(RFC, guidCompany);
        }

        #endregion

        public async Task<List<CompanyDownloadRequestStatus>> ObtenerEstatusDescargasPorEmpresaAsync()
        {
            return await _companyManager.GetOverallRequestStatus();
        }


        /// <summary>
        /// Returns null in two cases, an unknown company GUID or any exception, so callers cannot
        /// tell "not found" from "failed".
        /// </summary>
        public async Task<DownloadRequest> GetExistingDownLoadRequest(Guid companyGuid, Guid downloadGuid)
        {
            try
            {
                // The company is loaded first because the request lookup needs its RFC alongside
                // the company and download GUIDs.
                var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
                if (company is null)
                {
                    return null;
                }
                return await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(company.RFC, companyGuid, downloadGuid);
            }
            catch (Exception ex)
            {
                // The exception is logged under "GetRequest" and swallowed.
                ExceptionManager.ManageException(ex, "GetRequest", "");
                return null;
            }
        }

        public async Task<DownloadRequest> GetDownLoadById(string RFC, Guid guidCompany, int id)
        {
            return await _queryService.GetRequestById(RFC, guidCompany, id);
        }


        /// <summary>
        /// Obtiene el contador de solicitudes ADD de la empresa, creando el registro si no existe.
        /// </summary>
        internal async Task<int> UpdateADDCountOrchestrator(Guid companyGuid, string rfc)
        {
            // When a record exists its TotalSolicitudes is returned untouched, so nothing is
            // incremented here. For example, a stored count of 5 returns 5, while no record
            // creates one with count 1, saves it and returns 1.
            var request = await _storageQueryFacade.ObtenerUltimoScrappRequestAsync(companyGuid);

            if (request == null)
            {
                request = new DownloadScrappRequest();

                // Fecha keeps only the local date, while UltimaSolicitud keeps the full local
                // timestamp of this first request.
                request.Fecha = DateTime.Now.Date;
                request.UltimaSolicitud = DateTime.Now;
                request.TotalSolicitudes = 1;
                request.Rfc = rfc;
                request.CompanyGuid = companyGuid;

                await _storageFacade.GuardarScrappRequestAsync(request);
            }

            return request.TotalSolicitudes;
        }


        #region Events
        public event EventHandler<DownLoadPackageStatusChangedEventArgs> DownLoadPackageStatusChanged;

        public void Subscribe(IADDSyncEventSource eventSource)
        {
            if (eventSource == null) throw new ArgumentNullException(nameof(eventSource));
            // Each call adds another handler, so subscribing the same source twice refreshes every
            // affected package twice per completion.
            eventSource.ADDSyncCompleted += HandleADDSyncCompleted;
        }

        /// <summary>
        /// Because this is async void, no exception can reach the event raiser, so everything is
        /// caught and logged here.
        /// </summary>
        private async void HandleADDSyncCompleted(object sender, IxreNex.XmlDownload.Entities.ADDSyncCompletedEventArgs syncArgs)
        {
            try
            {
                // Packages are refreshed one after another; an exception on one package skips all
                // the remaining ones in that event.
                foreach (var pkg in syncArgs.AffectedPackages)
                {
                    // The last argument is passed as null for every package.
                    await RefreshCurrentRequestDetailAsync(pkg.Rfc, pkg.GuidCompany, pkg.DownloadGuid, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "HandleADDSyncCompletedAsync", "");
            }
        }
        #endregion


        #region EventHandlers (Asíncrono corregido)
        /// <summary>
        /// Acts only when the message matches one of the three FIEL checks and both Download and
        /// Package are present; any other error falls through and is ignored.
        /// </summary>
        private async void HandleCFDIServiceError(object sender, IxreNex.Models.XmlProgressEventArgs args)
        {
            // FIEL inválida en Plataforma: abortar procesamiento y marcar ERROR
            if (args != null && !string.IsNullOrEmpty(args.Message)
                && (args.Message.Contains("FIEL_TERMINAL")
                    || args.Message.Contains("FielInvalidaException")
                    || SyvaTec.Common.FielValidator.EsErrorDeFielPlataforma(args.Message)))
            {
                var download = args.Download;
                var package = args.Package;
                if (download != null && package != null)
                {
                    try
                    {
                        // Marks the package first, then records the error text on the request and
                        // syncs the package, so the later request status update sees the failed
                        // package.
                        await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(download.Rfc, package.GuidCompany, package.Id, DownloadStatusType.ERR_PROCESO);
                        var errMsg = "FIEL inválida detectada por Plataforma: " + args.Message;
                        // The stored error message is the platform message prefixed with a fixed
                        // Spanish explanation.
                        await _processManager.UpdateRequestErrorAsync(download.Rfc, download.GuidCompany, download.DownloadGUID, errMsg);
                        var dataPackage = await _processManager.SyncPackageFullAsync(download.Rfc, package.GuidCompany, package.Id);
                        // The cached request is dropped before the status update so that
                        // UpdateRequestStatusAsync does not work from the cached copy.
                        _processManager.InvalidateRequestCache(download.DownloadGUID);
                        await _processManager.UpdateRequestStatusAsync(download.Rfc, download.GuidCompany, download.DownloadGUID);
                        // Logs the RFC and package id once every step above has succeeded.
                        WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CFDI_ERROR", string.Format("RFC:{0} PKG:{1} — Paquete marcado ERROR por FIEL inválida (Plataforma). Consenso evaluado en worker.", download.Rfc, package.Id), null);
                    }
                    catch (Exception fielEx)
                    {
                        // A failure in any step stops the steps after it; earlier writes such as
                        // the ERR_PROCESO package status are kept.
                        ExceptionManager.ManageException(fielEx, "HandleCFDIServiceError.FielTerminal", "");
                    }
                    // Returns whether the steps succeeded or failed, so a FIEL error is handled at
                    // most once per event.
                    return;
                }
            }
        }
        #endregion
    }
}
