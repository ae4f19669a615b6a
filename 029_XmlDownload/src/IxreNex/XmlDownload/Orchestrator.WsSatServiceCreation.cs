using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// El servicio del canal de servicios web del SAT para un paquete (WsSatServiceFactory): el de
    /// 029, con los intentos y la espera entre verificaciones de los parámetros, sobre el almacén.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        public IWsSatDownloadService CrearServicioWsSat(DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter param)
        {
            return new XmlMetadataDownloadService(new ServiceKey(package), request, param, _parameters)
            {
                Package = package,
                MetadataRetryMaxCount = _parameters.MetadataRetryMaxCount,
                WaitRequestTime = _parameters.MetadataDownloadWaitTime,
                ProcessManager = _processManager,
                Storage = _storageFacade,
                Query = _storageQueryFacade,
                Pipeline = _pipeline
            };
        }
    }
}
