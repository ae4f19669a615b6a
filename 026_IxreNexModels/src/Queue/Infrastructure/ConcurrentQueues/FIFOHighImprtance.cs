/*
 * A first-in-first-out queue of ServiceQueueItem that admits at most one item per ServiceKey.Key.
 * Enqueue records the key in _activeKeys and queues the item only if the key was new. TryDequeue
 * leaves the key recorded, so a caller must call TryReleaseKey after finishing an item before that
 * key can be queued again.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace IxreNex.Models.Queue.Infrastructure.ConcurrentQueues
{
    public class FIFOHighImprtance : ConcurrentQueue<ServiceQueueItem>, IQueueWithKeyTracking<ServiceQueueItem>, IEnumerable<ServiceQueueItem>, System.Collections.IEnumerable
    {
        private readonly ConcurrentDictionary<string, byte> _activeKeys = new();

        /// <summary>
        /// These members use new, not override, so code that holds this object as
        /// ConcurrentQueue&lt;ServiceQueueItem&gt; calls the base Enqueue and skips the key check.
        /// </summary>
        public new void Enqueue(ServiceQueueItem item)
        {
            if (item == null || item.ServiceKey?.Key == null)
                return;

            if (_activeKeys.TryAdd(item.ServiceKey.Key, 0))
            {
                base.Enqueue(item);
            }
        }

        public new bool TryDequeue(out ServiceQueueItem result)
        {
            return base.TryDequeue(out result);
        }

        public bool TryReleaseKey(string key)
        {
            return _activeKeys.TryRemove(key, out _);
        }

        public bool ContainsKey(string key)
        {
            return _activeKeys.ContainsKey(key);
        }

        public void Clear()
        {
            _activeKeys.Clear();
            while (base.TryDequeue(out _)) { }
        }

        public List<string> GetActiveKeys()
        {
            return _activeKeys.Keys.ToList();
        }

        public int Count() => base.Count;

        IEnumerator<ServiceQueueItem> IEnumerable<ServiceQueueItem>.GetEnumerator() => GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private void LogAction(string accion, ServiceQueueItem item)
        {
        }
    }
}
