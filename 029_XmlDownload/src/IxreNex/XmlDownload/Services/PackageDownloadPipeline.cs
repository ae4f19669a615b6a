using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.ProcessManager;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Lo que pasa cuando un canal entrega un paquete: se guardan sus documentos, se marca su
    /// avance, se recalcula el paquete y su solicitud (estado y totales), y se avisa para refrescar el detalle.
    /// </summary>
    public class PackageDownloadPipeline : IPackageDownloadPipeline
    {
        private readonly IProcessManager _processManager;
        private readonly IStorageQueryFacade _query;

        public event EventHandler<CFDIDownloadedEventArgs> OnRefreshDetailIfCurrentRequest;

        public PackageDownloadPipeline(IProcessManager processManager, IStorageQueryFacade query)
        {
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _query = query ?? throw new ArgumentNullException(nameof(query));
        }

        /// <summary>
        /// La metadata del paquete llegó (por servicio web o por scraping): sus documentos se
        /// guardan y el paquete queda con la metadata descargada.
        /// </summary>
        public async Task HandleMetadataReadyAsync(DownloadReqPackage package, List<DownloadReqDocument> docs, DownloadRequest request, string Soruce, CancellationToken ct = default)
        {
            if (docs != null && docs.Count > 0)
                await _processManager.SaveDocumentsAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, docs, ct);
            await _processManager.MarkMetadataDownloadedAsync(request.Rfc, package.GuidCompany, package.Id, ct);
            await TerminarAsync(package, request, ct);
        }

        /// <summary>
        /// Los CFDI del paquete llegaron: los que ya estaban se marcan descargados y los nuevos
        /// se guardan.
        /// </summary>
        public async Task HandleCfdiReadyAsync(DownloadReqPackage package, List<int> existingDocumentIds, List<DownloadReqDocument> newDocuments, DownloadRequest request, CancellationToken ct = default)
        {
            if (existingDocumentIds != null && existingDocumentIds.Count > 0)
                await _processManager.ProcessBatchUpdateAsync(request.Rfc, package.GuidCompany, package.Id,
                    existingDocumentIds.Select(id => new DocumentUpdate { DocumentId = id, NuevoEstado = EstadoDocumento.DESCARGADO }).ToList(), ct);
            if (newDocuments != null && newDocuments.Count > 0)
                await _processManager.SaveDocumentsAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, newDocuments, ct);
            await TerminarAsync(package, request, ct);
        }

        /// <summary>
        /// El zip de la plataforma llegó: los documentos ya guardados se marcan descargados, los
        /// demás se guardan; con markMetadataComplete la metadata del paquete queda descargada.
        /// </summary>
        public async Task HandlePlatformZipReadyAsync(DownloadReqPackage package, List<DownloadReqDocument> processedDocs, DownloadRequest request, bool markMetadataComplete = false, CancellationToken ct = default)
        {
            var docs = processedDocs ?? new List<DownloadReqDocument>();
            var existentes = docs.Where(d => d.Id > 0).Select(d => d.Id).ToList();
            var nuevos = docs.Where(d => d.Id <= 0).ToList();
            if (markMetadataComplete)
                await _processManager.MarkMetadataDownloadedAsync(request.Rfc, package.GuidCompany, package.Id, ct);
            await HandleCfdiReadyAsync(package, existentes, nuevos, request, ct);
        }

        private async Task TerminarAsync(DownloadReqPackage package, DownloadRequest request, CancellationToken ct)
        {
            var actualizado = await _processManager.SyncPackageFullAsync(request.Rfc, package.GuidCompany, package.Id, ct);
            var paquetes = (await _query.ObtenerPaquetesPorSolicitudAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, ct)).ToList();
            await _processManager.UpdateRequestTotalDocumentsAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, paquetes.Sum(p => p.TotalDocumentos), ct);
            await _processManager.UpdateRequestStatusAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, ct);
            var solicitud = await _query.ObtenerSolicitudPorGuidAsync(request.Rfc, package.GuidCompany, package.DownloadGuid, ct) ?? request;
            OnRefreshDetailIfCurrentRequest?.Invoke(this, new CFDIDownloadedEventArgs(solicitud, actualizado ?? package, paquetes, null));
        }
    }
}
