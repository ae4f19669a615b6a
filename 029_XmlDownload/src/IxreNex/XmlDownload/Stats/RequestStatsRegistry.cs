using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using IxreNex.Abstractions.Stats;

namespace IxreNex.XmlDownload.Stats {
    /// <summary>
    /// Registry global de RequestStatsTracker indexado por DownloadGuid.
    /// Los componentes resuelven su tracker por DownloadGuid a través de
    /// IRequestStatsRegistry y registran eventos. Al cerrar el stack,
    /// CompleteAndFlush persiste el snapshot a un archivo JSONL.
    /// </summary>
    public sealed class RequestStatsRegistry {
        private static readonly Lazy<RequestStatsRegistry> _instance =
            new Lazy<RequestStatsRegistry>(() => new RequestStatsRegistry(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static RequestStatsRegistry Instance => _instance.Value;

        private readonly ConcurrentDictionary<Guid, RequestStatsTracker> _trackers;
        private string _outputDirectory;

        private RequestStatsRegistry() {
            _trackers = new ConcurrentDictionary<Guid, RequestStatsTracker>();
        }

        public void Configure(string outputDirectory) {
            _outputDirectory = outputDirectory;
        }

        /// <summary>
        /// A tracker already registered under the same DownloadGuid is replaced, and its counts are
        /// lost without being persisted.
        /// </summary>
        public RequestStatsTracker StartTracking(Guid downloadGuid, string rfc, Guid companyGuid) {
            var tracker = new RequestStatsTracker(downloadGuid, rfc, companyGuid);
            _trackers[downloadGuid] = tracker;
            return tracker;
        }

        /// <summary>
        /// Returns null when the guid is not registered or has already been flushed.
        /// </summary>
        public RequestStatsTracker GetTracker(Guid downloadGuid) {
            _trackers.TryGetValue(downloadGuid, out var tracker);
            return tracker;
        }

        /// <summary>
        /// TryRemove ensures only one caller completes and persists a given tracker. Later or
        /// concurrent calls return without writing.
        /// </summary>
        public void CompleteAndFlush(Guid downloadGuid, int estadoFinal) {
            if (!_trackers.TryRemove(downloadGuid, out var tracker)) {
                return;
            }
            tracker.MarkCompleted(estadoFinal);
            PersistSnapshot(tracker.ToSnapshot());
        }

        public List<RequestStatsSnapshot> GetActiveSnapshots() {
            return _trackers.Values.Select(t => t.ToSnapshot()).ToList();
        }

        /// <summary>
        /// Works on a copy of the entries, so removal while iterating is allowed. Stacks still open
        /// get estadoFinal -1.
        /// </summary>
        public void FlushAll() {
            foreach (var kvp in _trackers.ToList()) {
                if (_trackers.TryRemove(kvp.Key, out var tracker)) {
                    tracker.MarkCompleted(-1);
                    PersistSnapshot(tracker.ToSnapshot());
                }
            }
        }

        /// <summary>
        /// With no directory configured, snapshots are discarded silently.
        /// </summary>
        private void PersistSnapshot(RequestStatsSnapshot snapshot) {
            if (string.IsNullOrEmpty(_outputDirectory)) {
                return;
            }
            try {
                if (!System.IO.Directory.Exists(_outputDirectory)) {
                    System.IO.Directory.CreateDirectory(_outputDirectory);
                }
                // The file name uses the local date while the snapshot timestamps are UTC, so a
                // stack can land in the file of a different day than its CompletedUtc. Each
                // snapshot is one line, appended to that day's file.
                string filePath = System.IO.Path.Combine(_outputDirectory, "stats_" + DateTime.Now.ToString("yyyy-MM-dd") + ".jsonl");
                string json = JsonConvert.SerializeObject(snapshot, Formatting.None);
                System.IO.File.AppendAllText(filePath, json + Environment.NewLine);
            } catch {
                // Best-effort: la persistencia de stats no debe tumbar el flujo principal
            }
        }
    }

    /// <summary>
    /// Adaptador que expone el registry estático como IRequestStatsRegistry
    /// para inyección por DI en consumidores que prefieren inversión de control.
    /// </summary>
    public sealed class RequestStatsRegistryAdapter : IRequestStatsRegistry {
        public IRequestStatsTracker GetTracker(Guid downloadGuid) => RequestStatsRegistry.Instance.GetTracker(downloadGuid);
    }
}
