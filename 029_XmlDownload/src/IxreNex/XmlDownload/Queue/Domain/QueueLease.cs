using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Enums;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;

namespace IxreNex.XmlDownload.Queue.Domain
{
    /// <summary>
    /// Lease transaccional de un item extraído de la cola.
    /// El item ya no está en la cola, pero sigue en ActiveKeys.
    /// Si <see cref="Confirm"/> nunca se llama, <see cref="Release"/> re-encola el item
    /// para que el worker pueda reintentarlo en la próxima iteración.
    /// </summary>
    internal class QueueLease
    {
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _originalQueue;
        private bool _confirmed;

        public ServiceQueueItem Item { get; }
        public EPriority Priority { get; }
        public bool IsConfirmed => _confirmed;

        public QueueLease(ServiceQueueItem item, EPriority priority, IQueueWithKeyTracking<ServiceQueueItem> originalQueue)
        {
            Item = item;
            Priority = priority;
            _originalQueue = originalQueue;
        }

        /// <summary>
        /// Marca que el worker va a encolar un nuevo item que ya carga las llaves bajo transferencia.
        /// Evita que Release re-encole el item original.
        /// </summary>
        public void Confirm()
        {
            // Only sets a flag; calling Release afterwards does nothing, and the call is not
            // reversible.
            _confirmed = true;
        }

        /// <summary>
        /// Re-encola el item cuando hubo un error rechazable y el caller
        /// no pudo transferir la custodia de llaves a un nuevo item.
        /// </summary>
        public void Release()
        {
            // Re-enqueue goes through the key check; the key is still active, so it is released
            // first or the channel's Enqueue would refuse it.
            if (!_confirmed)
            {
                _originalQueue.TryReleaseKey(Item.ServiceKey.Key);
                _originalQueue.Enqueue(Item);
            }
        }
    }
}
