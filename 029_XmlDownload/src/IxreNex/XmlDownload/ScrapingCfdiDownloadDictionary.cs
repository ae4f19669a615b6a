using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// El servicio de scraping de un paquete: con la FIEL de la empresa inicia sesión en el portal
    /// del SAT (en el contexto del navegador de la empresa), lee la metadata del rango de la
    /// solicitud, la guarda en el almacén y descarga cada CFDI a la carpeta de la solicitud
    /// (XmlScrappMainService).
    /// </summary>
    public class ScrapingCfdiDownloadDictionary : IScrapingDictionary
    {
        private readonly IProcessManager _processManager;
        private readonly IStorageQueryFacade _query;
        private readonly CfdiDownloadParameter _parameter;
        private XmlScrappMainService _mainService;

        public event EventHandler<XmlProgressEventArgs> OnError;
        public event EventHandler<XmlProgressEventArgs> OnProcessStarted;

        public DownloadRequest downloadRequest { get; private set; }
        public DownloadReqPackage Package { get; private set; }
        public ServiceKey ServiceKey { get; }
        public bool IsRunning { get; private set; }

        public ScrapingCfdiDownloadDictionary(ServiceKey key)
        {
            ServiceKey = key;
        }

        public ScrapingCfdiDownloadDictionary(ServiceKey key, DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter parameter, IProcessManager processManager, IStorageQueryFacade query) : this(key)
        {
            downloadRequest = request;
            Package = package;
            _parameter = parameter;
            _processManager = processManager;
            _query = query;
        }

        public Task<StepResponse> ProcessDownload() => Scrap(Package, downloadRequest, _parameter);

        public Task<StepResponse> ProcessPackageMetadata(int scrappTotalRequest) => Scrap(Package, downloadRequest, _parameter, scrappTotalRequest);

        /// <summary>
        /// Lee la metadata del paquete en el portal, la guarda y descarga sus CFDI; el paquete
        /// queda sincronizado con sus documentos.
        /// </summary>
        public async Task<StepResponse> Scrap(DownloadReqPackage package, DownloadRequest request, CfdiDownloadParameter parameter, int scrappTotalRequest = 0)
        {
            Package = package;
            downloadRequest = request;
            IsRunning = true;
            var orchestrator = Orchestrator.Instance;
            var parameters = orchestrator._parameters;
            string rfc = request.Rfc;
            try
            {
                OnProcessStarted?.Invoke(this, new XmlProgressEventArgs(EDownloadProgress.METADATA, package, request, null));
                var context = await orchestrator._browserManager.GetOrCreateContextAsync(rfc);
                _mainService = new XmlScrappMainService(ServiceKey, request, parameter ?? new CfdiDownloadParameter { Rfc = rfc }, orchestrator._browserManager)
                {
                    EmitedCFDIFolderPath = parameters.EmitedCFDIFolderPath,
                    ReceivedCFDIFolderPath = parameters.ReceivedCFDIFolderPath
                };
                // Each CFDI downloaded counts in the company's scraping requests of the day.
                _mainService.OnCFDIDownloaded += orchestrator.IncreaseTotalCount;

                var (documents, error) = await _mainService.ReadMetadataAsync(context, package);
                if (error != null)
                    return Fallo(package, request, error);

                foreach (var document in documents)
                {
                    document.GuidCompany = request.GuidCompany;
                    document.DownloadGuid = request.DownloadGUID;
                    document.PackageId = package.Id;
                    document.DSLID = request.DSLID;
                    // Sin liga de descarga (cancelado) el documento no está disponible en el portal.
                    document.ScrapWaitLink = !string.IsNullOrEmpty(document.UrlDescarga);
                    document.EstatusDescarga = document.ScrapWaitLink ? ECFDIDownloadStatus.PENDIENTE : ECFDIDownloadStatus.NO_DISPONIBLE;
                }
                if (documents.Any())
                    await _processManager.SaveDocumentsAsync(rfc, request.GuidCompany, request.DownloadGUID, documents);

                // The stored rows (with their ids), downloaded through the portal session; the files
                // already on disk (a package resumed after a stop) count as downloaded and are not
                // downloaded again.
                var metadata = (await _query.ObtenerDocumentosPorPaqueteAsync(rfc, request.GuidCompany, package.Id)).ToList();
                await MarcarArchivosEnDiscoAsync(request, metadata);
                var respuesta = await _mainService.ProcessPackageMetadata(context, package, metadata, scrappTotalRequest);
                await MarcarArchivosEnDiscoAsync(request, metadata);
                // Only a package whose CFDI were all tried has its metadata marked downloaded: an
                // interrupted one is taken up again.
                if (respuesta.Success)
                    await _processManager.MarkMetadataDownloadedAsync(rfc, request.GuidCompany, package.Id);
                await _processManager.SyncPackageFullAsync(rfc, request.GuidCompany, package.Id);
                var total = (await _query.ObtenerDocumentosPorSolicitudAsync(rfc, request.GuidCompany, request.DownloadGUID)).Count();
                await _processManager.UpdateRequestTotalDocumentsAsync(rfc, request.GuidCompany, request.DownloadGUID, total);
                await _processManager.UpdateRequestStatusAsync(rfc, request.GuidCompany, request.DownloadGUID);
                if (!respuesta.Success)
                    return Fallo(package, request, respuesta.Message);
                return new StepResponse { Success = true };
            }
            finally
            {
                IsRunning = false;
            }
        }

        private async Task MarcarArchivosEnDiscoAsync(DownloadRequest request, List<DownloadReqDocument> metadata)
        {
            foreach (var document in metadata.Where(d => d.ScrapWaitLink))
            {
                string carpeta = Path.Combine(request.Directorio.Trim(), (document.EsEmitidos ? _mainService.EmitedCFDIFolderPath : _mainService.ReceivedCFDIFolderPath).Trim());
                string archivo = Path.Combine(carpeta, $"{document.Uuid}.xml");
                if (File.Exists(archivo))
                {
                    await _processManager.UpdateDocumentFindInLocalOrADD(request.Rfc, request.GuidCompany, document.Id, archivo, document.UrlDescarga, false, false);
                    document.ScrapWaitLink = false;
                }
            }
        }

        private StepResponse Fallo(DownloadReqPackage package, DownloadRequest request, string error)
        {
            OnError?.Invoke(this, new XmlProgressEventArgs(EDownloadProgress.METADATA_SCRAPPING_ERROR, package, request, error));
            return new StepResponse { Success = false, Message = error };
        }

        public async Task StopProcessAsync()
        {
            if (_mainService != null)
                await _mainService.StopProcessAsync();
        }

        public void StopProcess() => _mainService?.StopProcess();

        public void Stop() => StopProcess();

        public void KillPlaywright() => _mainService?.KillPlaywright();

        public void RaiseCFDIDownloadedEvent(DownloadRequest request, bool increaseScrapCount = false, bool limitReached = false)
            => _mainService?.RaiseCFDIDownloadedEvent(request, increaseScrapCount, limitReached);
    }
}
