using System.Collections.Generic;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    /// <summary>
    /// Interfaz del diccionario de servicios de descarga ADD.
    /// </summary>
    public interface IDownloadServiceDictionary : ICancellableService
    {
        /// <summary>
        /// Identificador único del servicio y su grupo.
        /// </summary>
        ServiceKey ServiceKey { get; }

        /// <summary>
        /// Solicitud de descarga activa.
        /// </summary>
        DownloadRequest downloadRequest { get; }

        /// <summary>
        /// Paquete de descarga activo.
        /// </summary>
        DownloadReqPackage Package { get; }

        /// <summary>
        /// Procesa una cola de documentos en segundo plano usando Tasks.
        /// </summary>
        void ProcessQueue(List<DownloadReqDocument> downloadDocuments);

        /// <summary>
        /// Aborta todas las operaciones pendientes.
        /// </summary>
        void Kill();
    }
}
