/*
 * Serves as a thin front for injected services: it forwards favorite marking, request detail
 * lookup, send-state marking and metadata edits, and adds a per-company request counter and UI
 * update events. The counter reads the last stored scraping request for a company, then creates it
 * or bumps it and saves it, all while holding one semaphore shared by every company on this
 * instance. The two notify methods reload the request and its packages from storage and raise the
 * download events with them. Storage errors in the notify methods are logged through
 * ExceptionManager and never reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        public async Task AddCompanyToFavorites(CompaniesData company)
        {
            await _companyManager.MakeFavorite(company);
        }

        public Task<DownloadDetail> GetDetailsAsync(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros)
        {
            return _queryService.LoadRequestDetails(RFC, guidCompany, id, Filtros);
        }

        public async Task MarcarDocumentosComoEnviandoAddAsync(List<DownloadReqDocument> documents)
        {
            await _addDocumentSender.MarcarDocumentosComoEnviandoAddAsync(documents);
        }

        public async Task ModificaMetadata(Guid CompanyGuid, Guid? DocAdd, DownloadReqDocument DocDat)
        {
            await _addMetadataService.ModificaMetadata(CompanyGuid, DocAdd, DocDat);
        }

        public async Task ModificaMetadataMasivo(Guid CompanyGuid, List<Guid> Docs, DownloadReqDocument DocDat)
        {
            await _addMetadataService.ModificaMetadataMasivo(CompanyGuid, Docs, DocDat);
        }

        /// <summary>
        /// Returns the company's running request total after counting this call. Examples: a stored
        /// total of 3 with limitReached false becomes 4. With limitReached true it becomes
        /// SATMaxRequest whatever it was. With no stored record it starts at 1.
        /// </summary>
        private async Task<int> ValidarPaquetesPermitidosAsync(string rfc, Guid companyGuid, bool limitReached)
        {
            // Downloads run at the same time: each read, increment and write of the count runs alone.
            await _scrappCountLock.WaitAsync();
            // The semaphore is taken before the read, so two callers cannot both read 3 and both
            // write 4.
            try
            {
                var data = await _storageQueryFacade.ObtenerUltimoScrappRequestAsync(companyGuid);

                if (data is null)
                {
                    data = new DownloadScrappRequest();
                    // Fecha keeps only the date, while UltimaSolicitud keeps the full time of this
                    // call.
                    data.Fecha = DateTime.Now.Date;
                    data.UltimaSolicitud = DateTime.Now;
                    data.TotalSolicitudes = 1;
                    data.Rfc = rfc;
                    data.CompanyGuid = companyGuid;
                    await _storageFacade.GuardarScrappRequestAsync(data);
                }
                else
                {
                    data.TotalSolicitudes += 1;

                    // The limit flag replaces the incremented value rather than adding to it.
                    if (limitReached)
                        data.TotalSolicitudes = this._parameters.SATMaxRequest;

                    data.UltimaSolicitud = DateTime.Now;

                    await _storageFacade.ActualizarScrappRequestAsync(data);
                }

                return data.TotalSolicitudes;
            }
            finally
            {
                // Released in finally so a storage exception does not leave the count at zero and
                // block every later caller.
                _scrappCountLock.Release();
            }
        }

        /// <summary>
        /// SemaphoreSlim is used because a lock statement cannot contain await. Its count of one
        /// admits one caller at a time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _scrappCountLock = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// Raises both the master-detail and the download events. It does nothing if the request is
        /// no longer stored.
        /// </summary>
        public async Task NotifyCancellationToUIAsync(string rfc, Guid companyGuid, Guid downloadGuid)
        {
            try
            {
                var updatedRequest = await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid);
                if (updatedRequest == null)
                    return;
                var packages = await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid);
                // A null package result becomes an empty list, so FirstOrDefault yields null
                // instead of throwing.
                var packageList = packages?.ToList() ?? new List<DownloadReqPackage>();
                var downloadEventArgs = new CFDIDownloadedEventArgs(new ObservableDownloadItem
                {
                    EProgress = updatedRequest.Progress,
                    DownloadRequest = updatedRequest,
                    DownloadReqPackage = packageList.FirstOrDefault()
                }, packageList);
                // Each event is raised only if something has subscribed to it.
                OnUpdateMasterAndDetail?.Invoke(this, downloadEventArgs);
                OnUpdateDownload?.Invoke(this, downloadEventArgs);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so a failed notification does not stop the
                // download that triggered it.
                ExceptionManager.ManageException(e, "NotifyCancellationToUIAsync");
            }
        }

        /// <summary>
        /// Notifies by custom event an update of a DownloadRequest
        /// </summary>
        /// <param name="downloadGuid">DownloadRequest Guid</param>
        public async Task NotifyUpdateDownloadAsync(string rfc, Guid companyGuid, Guid downloadGuid, DownloadReqPackage package = null)
        {
            // Unlike the cancellation notice, this raises only OnUpdateDownload.
            try
            {
                var updatedRequest = await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid);
                if (updatedRequest == null)
                    return;
                var packages = await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid);
                var packageList = packages?.ToList() ?? new List<DownloadReqPackage>();
                // A package passed in by the caller takes the place of the first stored package.
                var downloadEventArgs = new CFDIDownloadedEventArgs(new ObservableDownloadItem
                {
                    EProgress = updatedRequest.Progress,
                    DownloadRequest = updatedRequest,
                    DownloadReqPackage = package ?? packageList.FirstOrDefault()
                }, packageList);

                OnUpdateDownload?.Invoke(this, downloadEventArgs);
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "NotifyUpdateDownloadAsync");
            }
        }
    }
}
