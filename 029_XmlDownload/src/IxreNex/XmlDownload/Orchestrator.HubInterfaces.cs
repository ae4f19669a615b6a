using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Los miembros de las interfaces que los hubs llaman, unidos a los métodos del orquestador
    /// que hacen ese trabajo bajo otro nombre.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        #region IDownloadOrchestrator

        /// <summary>
        /// This is the hub-facing name for Stop. It waits for Stop to finish before returning.
        /// </summary>
        public async Task StopProcess()
        {
            await Stop();
        }

        /// <summary>
        /// Guarda la solicitud con sus paquetes y la pone en las colas de los workers.
        /// </summary>
        public async Task<ProcessParameter> ProcessDownload(CfdiDownloadParameter requestConfig, bool Automatica = false)
        {
            var response = await ExecuteDownloadRequestAsync(requestConfig);
            // If the response is null or has no Download, it is returned as is, and nothing is
            // queued, woken or notified. Callers must check Download before treating the request
            // as started.
            if (response?.Download == null)
                return response;

            // The queues are filled before the worker is woken so that it finds the new packages
            // on its first pass. The UI is notified last, once the request is already queued.
            await _queueService.FillQueues();
            WakeUpWorker();
            await NotifyUpdateDownloadAsync(response.Download.Rfc, response.Download.GuidCompany, response.Download.DownloadGUID);
            return response;
        }

        public async Task CancelRequest(DownloadRequest request)
        {
            // A null request is ignored without error. This covers an id that GetRequestById could
            // not find.
            if (request == null)
                return;
            // The request's packages go with it, so that their work under way is cancelled too.
            var paquetes = (await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(request.Rfc, request.GuidCompany, request.DownloadGUID)).ToList();
            // Find yields null when there is no package for a side, so the ProcessParameter may
            // carry only emitted packages, only received ones, or neither.
            await CancelRequestCompleteAsync(
                new ProcessParameter { Download = request, PackageEmited = paquetes.Find(p => p.EsEmitidos), PackageReceived = paquetes.Find(p => p.EsRecibidos) },
                new CfdiDownloadParameter { guidCompany = request.GuidCompany, Rfc = request.Rfc });
        }

        public async Task CancelDownloadRequest(string RFC, Guid guidCompany, int id)
        {
            var request = await _queryService.GetRequestById(RFC, guidCompany, id);
            await CancelRequest(request);
        }

        #endregion

        #region IDownloadQueryService

        public Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany) => _queryService.GetMaxFechaFinal(rfc, guidCompany);

        public Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id) => _queryService.GetRequestById(RFC, guidCompany, id);

        public Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros) => GetDetailsAsync(RFC, guidCompany, id, Filtros);

        public Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs) => GetPackagesBatch(RFC, guidCompany, downloadGUIDs);

        public Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID) => GetDownloadDetails(guidCompany, downloadGUID);

        /// <summary>
        /// The defaults are page 1, 100 rows, no date or type filter, sorted ascending on field 0.
        /// </summary>
        public Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc")
            => OnGetDownloadDetails(guidCompany, downloadGUID, pageNumber, pageSize, fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder);

        public Task<List<RequestStatusSummary>> GetActiveRequestsSnapshot(string rfc, Guid companyGuid) => GetRequestsForCompany(rfc, companyGuid);

        /// <summary>
        /// La versión de esquema vigente del ADD (la que valida CompanySchemaValidator), para CFDI
        /// y retenciones.
        /// </summary>
        public Task<IxreNex.Models.Storage.Data.SchemaLastVersion> LookUpLastSchemaVersionAsync()
        {
            // CFDI and retenciones always get the same version.
            var version = IxreNex.Infrastructure.CompanySchemaValidator.CurrentAddVersion;
            return Task.FromResult(new IxreNex.Models.Storage.Data.SchemaLastVersion { cfdi = version, retenciones = version });
        }

        #endregion

        #region ICompanyManager

        public Task DisableCompany(CompaniesData company) => DisableCompanyAsync(company);

        public Task EnableCompany(CompaniesData company) => EnableCompanyAsync(company);

        /// <summary>
        /// MakeFavorite goes through the orchestrator's AddCompanyToFavorites, while UnmakeFavorite
        /// below goes straight to the company manager.
        /// </summary>
        public Task MakeFavorite(CompaniesData company) => AddCompanyToFavorites(company);

        public Task UnmakeFavorite(CompaniesData company) => _companyManager.UnmakeFavorite(company);

        public Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus() => _companyManager.GetOverallRequestStatus();

        #endregion

        #region IAddMetadataService

        public Task UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response) => _addMetadataService.UpdateAddMetadata(detailUuids, response);

        public Task<List<string>> GetListResp(Guid CompanyGuid) => _addMetadataService.GetListResp(CompanyGuid);

        #endregion
    }
}
