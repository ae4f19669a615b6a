using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Enums;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Gestiona colas de prioridad para descarga (Low/High/Urgent).
    /// Cada cola usa IQueueWithKeyTracking para evitar duplicados por RFC+Guid.
    /// </summary>
    public interface IQueueService
    {
        /// <summary>
        /// Llena colas por prioridad agrupando packages por RFC y priorizando downloads en curso.
        /// Depende de IDownloadRequestRepository (lectura) y llama a RepositoryProvider.
        /// </summary>
        Task FillQueues();

        /// <summary>
        /// Unblocks one key in the named queue so the package can be queued again.
        /// </summary>
        void LiberarLlaveBloqueada(string nombreCola, string key);
        /// <summary>
        /// Groups pending packages by RFC and priority before they are queued.
        /// </summary>
        Task<IEnumerable<RfcGroup>> ExtractAndGroupPackagesByRFCAndPriorityAsync();
        /// <summary>
        /// Releases the key of an item in the queue of the given priority.
        /// </summary>
        void ReleasePackageKey(ServiceQueueItem item, EPriority priority);
        /// <summary>
        /// A null priority leaves out the queue, for callers that only have the key text.
        /// </summary>
        void ReleasePackageKeyByString(string key, EPriority? priority = null);

        /// <summary>
        /// Retorna true si el package es elegible para cancelación inmediata.
        /// Incluye estados terminales y NuevoReintentar (preparado pero nunca ejecutado).
        /// </summary>
        bool CanCancelPackage(DownloadReqPackage package);

        /// <summary>
        /// The three queues for priority levels, from Urgent down to Low.
        /// </summary>
        IQueueWithKeyTracking<ServiceQueueItem> UrgentQueue { get; }
        IQueueWithKeyTracking<ServiceQueueItem> HighQueue { get; }
        IQueueWithKeyTracking<ServiceQueueItem> LowQueue { get; }

        /// <summary>
        /// Repoblar cola con prioridad superior (si aplica).
        /// Libera llaves cuyo paquete ya terminó (estado Terminado, Cancelado, Error,
        /// ListoSAT, Listo, ErrorSAT) y alimenta colas superiores con tareas activas
        /// que coincidan (Processing, ListoWS, CfdiListo, PendientePlataforma).
        /// </summary>
        void CleanOrphanedKeys();
    }
}
