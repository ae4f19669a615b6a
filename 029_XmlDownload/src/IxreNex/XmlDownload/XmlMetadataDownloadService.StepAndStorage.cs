using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// El servicio de servicios web del SAT tal como lo corre el orquestador (IWsSatDownloadService),
    /// y lo que escribe en el almacén de la empresa: los códigos del SAT de cada paquete, la metadata
    /// y los CFDI descargados (por el pipeline de paquetes, que recalcula paquete y solicitud).
    /// </summary>
    partial class XmlMetadataDownloadService
    {
        private readonly List<BackgroundWorker> _downloadWorkers = new List<BackgroundWorker>();
        private readonly object _storeLock = new object();
        private string? _error;

        internal IProcessManager ProcessManager { get; set; }
        internal IStorageFacade Storage { get; set; }
        internal IStorageQueryFacade Query { get; set; }
        internal IPackageDownloadPipeline Pipeline { get; set; }

        public DownloadRequest downloadRequest => _downloadRequest;
        public DownloadReqPackage Package { get; set; }
        public ServiceKey ServiceKey => _serviceKey;
        public int MetadataRetryMaxCount { set => metadataRetryMaxCount = value; }

        /// <summary>
        /// Mientras alguna verificación o descarga que arrancó el servicio siga en curso.
        /// </summary>
        public bool IsRunning
        {
            get { lock (_downloadWorkers) return _downloadWorkers.Any(w => w.IsBusy); }
        }

        /// <summary>
        /// Solicita la metadata y los CFDI del paquete y espera a que terminen las verificaciones y
        /// descargas que eso arrancó; el primer error que avisen deja el paso sin éxito.
        /// </summary>
        public async Task<StepResponse> ProcessDownload()
        {
            OnError += (s, e) => _error ??= string.IsNullOrEmpty(e.Message) ? "Error en el canal de servicios web del SAT" : e.Message;
            OnMetadataExtracted += GuardarDocumentos;
            OnCFDIDownloaded += (s, e) => { lock (_storeLock) GuardarCfdiDescargado(e.Document.Id, e.Document.DirectorioArchivo); };

            var response = await ProcessDownload(Package);
            while (IsRunning)
                await Task.Delay(200);

            if (response.Success && _error != null)
                return new StepResponse { Success = false, Message = _error };
            return response;
        }

        public void Stop()
        {
            stopProcess();
            lock (_downloadWorkers)
                foreach (var worker in _downloadWorkers.Where(w => w.IsBusy))
                    worker.CancelAsync();
        }

        #region Almacén

        /// <summary>
        /// La metadata del paquete (o su fin sin documentos) se guarda como metadata; los CFDI nuevos
        /// se guardan, y los que la metadata ya había guardado quedan descargados con su archivo.
        /// </summary>
        private void GuardarDocumentos(object sender, XmlMetadataProgressEventArgs args, bool creada)
        {
            var documentos = args.MetadataList ?? new List<DownloadReqDocument>();
            lock (_storeLock)
            {
                if (args.Estatus == EDownloadProgress.CFDI)
                {
                    var guardados = GetAllDocumentsByPackageId(args.Package.GuidCompany, args.Package.Id);
                    var nuevos = new List<DownloadReqDocument>();
                    foreach (var documento in documentos)
                    {
                        var guardado = guardados.Find(d => d.Uuid == documento.Uuid);
                        if (guardado == null)
                            nuevos.Add(documento);
                        else
                            GuardarCfdiDescargado(guardado.Id, documento.DirectorioArchivo);
                    }
                    Esperar(Pipeline.HandleCfdiReadyAsync(args.Package, null, nuevos, _downloadRequest));
                }
                else
                {
                    Esperar(Pipeline.HandleMetadataReadyAsync(args.Package, documentos, _downloadRequest, "WSSAT"));
                }
            }
        }

        private void GuardarCfdiDescargado(int documentId, string ruta)
        {
            Esperar(ProcessManager.UpdateDocumentFindInLocalOrADD(_downloadRequest.Rfc, Package.GuidCompany, documentId, ruta, null, false, false));
        }

        private List<DownloadReqDocument> GetAllDocumentsByPackageId(Guid companyGuid, int packageId)
        {
            return Query.ObtenerDocumentosPorPaqueteAsync(_downloadRequest.Rfc, companyGuid, packageId).GetAwaiter().GetResult().ToList();
        }

        private void UpdatePackage_SATMetadataCodigoSolicitud(DownloadReqPackage package)
        {
            Esperar(ProcessManager.UpdatePackageSATMetadataAsync(_downloadRequest.Rfc, package.GuidCompany, package.Id,
                package.SATMetadataRequestId, package.SATMetadataPackageId, package.SATMetadataCodigoSolicitud));
        }

        private void UpdatePackage_SATCfdiCodigoSolicitud(DownloadReqPackage package)
        {
            Esperar(ProcessManager.UpdatePackageSATCfdiAsync(_downloadRequest.Rfc, package.GuidCompany, package.Id,
                package.SATCfdiDocumentId, package.SATCfdiPackageId, package.SATCfdiCodigoSolicitud));
        }

        /// <summary>
        /// Los CFDI del paquete quedaron descargados: se marca y se recalculan paquete y solicitud.
        /// </summary>
        private void UpdatePackage_CFDIDescargada(DownloadReqPackage package)
        {
            lock (_storeLock)
            {
                Esperar(Storage.ActualizarEsCfdiDescargadoPaqueteAsync(_downloadRequest.Rfc, package.GuidCompany, package.Id, package.CFDIDescargada));
                Esperar(Pipeline.HandleCfdiReadyAsync(package, null, null, _downloadRequest));
            }
        }

        private static void Esperar(Task task) => task.GetAwaiter().GetResult();

        #endregion
    }
}
