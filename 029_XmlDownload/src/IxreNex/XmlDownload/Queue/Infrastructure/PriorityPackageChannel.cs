/*
 * A single-priority FIFO queue that refuses duplicate service keys. A key goes into the active set
 * when its item is enqueued and stays there after TryDequeue, so the same key can't be queued
 * again until TryReleaseKey removes it. Enqueue times and blocked-attempt counts are kept per key
 * and dropped together on release. Blocked attempts are logged only when the ORCH channel is
 * enabled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Common.Logging;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Enums;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;

namespace IxreNex.XmlDownload.Queue.Infrastructure
{
    public class PriorityPackageChannel : IQueueWithKeyTracking<ServiceQueueItem>
    {
        private readonly ConcurrentQueue<ServiceQueueItem> _queue;
        /// <summary>
        /// The byte value is unused; the dictionary serves as a concurrent set of keys that are
        /// queued or being processed.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> _activeKeys;
        private readonly ConcurrentDictionary<string, DateTime> _keyTimestamps;
        private readonly ConcurrentDictionary<string, int> _blockCounts;
        private readonly EPriority _priority;

        public PriorityPackageChannel(EPriority priority)
        {
            _queue = new ConcurrentQueue<ServiceQueueItem>();
            _activeKeys = new ConcurrentDictionary<string, byte>();
            _keyTimestamps = new ConcurrentDictionary<string, DateTime>();
            _blockCounts = new ConcurrentDictionary<string, int>();
            _priority = priority;
        }

        public EPriority Priority
        {
            get { return _priority; }
        }

        public void Enqueue(ServiceQueueItem item)
        {
            if (item == null || item.ServiceKey?.Key == null)
            {
                return;
            }

            // TryAdd is the atomic duplicate check: a second enqueue of a live key fails here and
            // is only counted as blocked.
            if (_activeKeys.TryAdd(item.ServiceKey.Key, 0))
            {
                _queue.Enqueue(item);
                _keyTimestamps.TryAdd(item.ServiceKey.Key, DateTime.Now);
                return;
            }

            EmitEnqueueBlocked(item.ServiceKey.Key);
        }

        private void EmitEnqueueBlocked(string key)
        {
            if (!WorkerLogger.Instance.IsEnabled("ORCH")) return;
            // Logs the first block and every 500th one (counts 1, 500, 1000, …) to limit log
            // volume when one key is retried over and over.
            int n = _blockCounts.AddOrUpdate(key, 1, (_, prev) => prev + 1);
            if (n == 1 || n % 500 == 0)
                WorkerLogger.Instance.Infrastructure(
                    "ORCH", "ENQUEUE_BLOCKED",
                    string.Format("Key={0} Priority={1} BlockCount={2}", key, _priority, n));
        }

        public bool TryDequeue(out ServiceQueueItem result)
        {
            // Dequeuing doesn't release the key; the caller must call TryReleaseKey after
            // processing, or the key stays blocked.
            return _queue.TryDequeue(out result);
        }
        public bool TryReleaseKey(string key)
        {
            var removed = _activeKeys.TryRemove(key, out _);

            // The timestamp and block count are removed only when the key was active, so the next
            // enqueue starts with a fresh timestamp and count.
            if (removed)
            {
                _keyTimestamps.TryRemove(key, out _);
                _blockCounts.TryRemove(key, out _);
            }
            return removed;
        }

        public bool ContainsKey(string key)
        {
            return _activeKeys.ContainsKey(key);
        }

        public void Clear()
        {
            _activeKeys.Clear();
            while (_queue.TryDequeue(out _)) { }
        }

        public List<string> GetActiveKeys()
        {
            return _activeKeys.Keys.ToList();
        }

        public int Count()
        {
            return _queue.Count;
        }

        public DateTime? GetKeyTimestamp(string key)
        {
            return _keyTimestamps.TryGetValue(key, out var timestamp)
                ? timestamp
                : (DateTime?)null;
        }

        public IEnumerator<ServiceQueueItem> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
