/*
 * Keeps running counters for one download: metadata and CFDI counts split into emitted and
 * received, failures, login attempts and rejections. The UUID overloads count only UUIDs not seen
 * before in this tracker, while the count overloads add the given number as is. Every recorded
 * amount with a non-empty source is also added to a per-source breakdown.
 * RequestStatsRegistry.CompleteAndFlush calls MarkCompleted and then ToSnapshot, and appends the
 * resulting plain object as one JSON line.
 */
using System;
using System.Collections.Generic;
using IxreNex.Abstractions.Stats;

namespace IxreNex.XmlDownload.Stats {
    /// <summary>
    /// Tracker del progreso y resultados de un RequestStack de descarga.
    /// Se registra con el DownloadGuid como key en el registry global.
    /// Al cerrar el stack, el snapshot se persiste vía RequestStatsRegistry.CompleteAndFlush.
    /// </summary>
    public class RequestStatsTracker : IRequestStatsTracker {
        public Guid DownloadGuid { get; }
        public string Rfc { get; }
        public Guid CompanyGuid { get; }
        public DateTime CreatedUtc { get; }

        /// <summary>
        /// Counters are changed only through Interlocked.Add and read directly by ToSnapshot.
        /// </summary>
        private int _metadataEmitidos;
        private int _metadataRecibidos;
        private int _cfdiEmitidos;
        private int _cfdiRecibidos;
        private int _cfdiFallidos;
        private int _estadoFinal;
        /// <summary>
        /// Stays default until MarkCompleted runs, and ToSnapshot treats default as "still open".
        /// </summary>
        private DateTime _completedUtc;

        // Telemetría de login.
        private int _loginIntentos;
        private int _loginExitosos;
        /// <summary>
        /// Overwritten on each successful login, so it holds the method of the latest success.
        /// </summary>
        private string _loginMetodo;
        /// <summary>
        /// Sum of durations of successful logins only; failed attempts add nothing here.
        /// </summary>
        private double _loginSegundos;
        private int _satRechazadas;

        // Dedup global por UUID: cada XML/metadata se cuenta una sola vez en
        // todo el stack, sin importar cuántas veces o fuentes lo emitieron.
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, byte> _seenMetadataUuids
            = new System.Collections.Concurrent.ConcurrentDictionary<Guid, byte>();
        /// <summary>
        /// Kept separate from the metadata set, so a UUID already counted as metadata is still
        /// counted once as a downloaded CFDI.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, byte> _seenCfdiUuids
            = new System.Collections.Concurrent.ConcurrentDictionary<Guid, byte>();

        /// <summary>
        /// Keys look like "Portal:MetaE" or "Portal:CfdiR". Case-insensitive matching merges
        /// sources that differ only in case.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, int> _contributions
            = new System.Collections.Concurrent.ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public RequestStatsTracker(Guid downloadGuid, string rfc, Guid companyGuid) {
            DownloadGuid = downloadGuid;
            Rfc = rfc;
            CompanyGuid = companyGuid;
            CreatedUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// TryAdd succeeds only for unseen UUIDs. Example: after A was seen, a call with [A, B, B]
        /// gives added = 1, so only B is counted.
        /// </summary>
        public void RecordMetadata(IEnumerable<Guid> uuids, bool esEmitidos, string source) {
            int added = 0;
            foreach (var uuid in uuids) {
                if (_seenMetadataUuids.TryAdd(uuid, 0)) {
                    added++;
                }
            }

            if (added == 0) {
                // Duplicado completo — no inflamos los contadores ni el breakdown.
                return;
            }

            if (esEmitidos) {
                System.Threading.Interlocked.Add(ref _metadataEmitidos, added);
            } else {
                System.Threading.Interlocked.Add(ref _metadataRecibidos, added);
            }

            if (!string.IsNullOrEmpty(source)) {
                string key = $"{source}:Meta{(esEmitidos ? "E" : "R")}";
                _contributions.AddOrUpdate(key, added, (_, old) => old + added);
            }
        }

        /// <summary>
        /// No UUID set is checked here, so the count is trusted as given; zero or negative counts
        /// are ignored.
        /// </summary>
        public void RecordMetadata(int docsCount, bool esEmitidos, string source) {
            if (docsCount <= 0) {
                return;
            }
            if (esEmitidos) {
                System.Threading.Interlocked.Add(ref _metadataEmitidos, docsCount);
            } else {
                System.Threading.Interlocked.Add(ref _metadataRecibidos, docsCount);
            }
            if (!string.IsNullOrEmpty(source)) {
                string key = $"{source}:Meta{(esEmitidos ? "E" : "R")}";
                _contributions.AddOrUpdate(key, docsCount, (_, old) => old + docsCount);
            }
        }

        /// <summary>
        /// Same dedup scheme as the metadata overload, but against the CFDI UUID set and CFDI
        /// counters.
        /// </summary>
        public void RecordCfdiDownloaded(IEnumerable<Guid> uuids, bool esEmitidos, string source) {
            int added = 0;
            foreach (var uuid in uuids) {
                if (_seenCfdiUuids.TryAdd(uuid, 0)) {
                    added++;
                }
            }

            if (added == 0) {
                return;
            }

            if (esEmitidos) {
                System.Threading.Interlocked.Add(ref _cfdiEmitidos, added);
            } else {
                System.Threading.Interlocked.Add(ref _cfdiRecibidos, added);
            }

            if (!string.IsNullOrEmpty(source)) {
                string key = $"{source}:Cfdi{(esEmitidos ? "E" : "R")}";
                _contributions.AddOrUpdate(key, added, (_, old) => old + added);
            }
        }

        /// <summary>
        /// Adds the count without dedup; zero or negative counts change nothing.
        /// </summary>
        public void RecordCfdiDownloaded(int count, bool esEmitidos, string source) {
            if (count <= 0) {
                return;
            }
            if (esEmitidos) {
                System.Threading.Interlocked.Add(ref _cfdiEmitidos, count);
            } else {
                System.Threading.Interlocked.Add(ref _cfdiRecibidos, count);
            }
            if (!string.IsNullOrEmpty(source)) {
                string key = $"{source}:Cfdi{(esEmitidos ? "E" : "R")}";
                _contributions.AddOrUpdate(key, count, (_, old) => old + count);
            }
        }

        /// <summary>
        /// Not split by direction and not added to the per-source breakdown.
        /// </summary>
        public void RecordCfdiFailed(int count) {
            System.Threading.Interlocked.Add(ref _cfdiFallidos, count);
        }

        /// <summary>
        /// Every call counts as an attempt; only successful ones update the method and the
        /// accumulated seconds.
        /// </summary>
        public void RecordLogin(bool loginSuccess, string metodo, double segundos) {
            System.Threading.Interlocked.Increment(ref _loginIntentos);
            if (loginSuccess) {
                System.Threading.Interlocked.Increment(ref _loginExitosos);
                _loginMetodo = metodo;
                _loginSegundos += segundos;
            }
        }

        public void RecordSatRejection() {
            System.Threading.Interlocked.Increment(ref _satRechazadas);
        }

        /// <summary>
        /// The registry passes -1 from FlushAll. A second call overwrites both the state and the
        /// completion time.
        /// </summary>
        public void MarkCompleted(int estadoFinal) {
            _estadoFinal = estadoFinal;
            _completedUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Duration uses the current time while the download is still open. Example: created at
        /// 10:00:00 and read at 10:00:30 gives 30. The contributions map is copied, so later
        /// records do not change a returned snapshot.
        /// </summary>
        public RequestStatsSnapshot ToSnapshot() {
            return new RequestStatsSnapshot {
                DownloadGuid = DownloadGuid,
                Rfc = Rfc,
                CompanyGuid = CompanyGuid,
                CreatedUtc = CreatedUtc,
                CompletedUtc = _completedUtc == default(DateTime) ? (DateTime?)null : _completedUtc,
                MetadataEmitidos = _metadataEmitidos,
                MetadataRecibidos = _metadataRecibidos,
                CfdiEmitidos = _cfdiEmitidos,
                CfdiRecibidos = _cfdiRecibidos,
                CfdiFallidos = _cfdiFallidos,
                EstadoFinal = _estadoFinal,
                DuracionSegundos = _completedUtc == default(DateTime)
                    ? (DateTime.UtcNow - CreatedUtc).TotalSeconds
                    : (_completedUtc - CreatedUtc).TotalSeconds,
                Contributions = new Dictionary<string, int>(_contributions),
                LoginIntentos = _loginIntentos,
                LoginExitosos = _loginExitosos,
                LoginMetodo = _loginMetodo,
                LoginSegundos = _loginSegundos,
                SatRechazadas = _satRechazadas
            };
        }
    }

    /// <summary>
    /// Plain data object that the registry serializes with JsonConvert as one line per completed
    /// download.
    /// </summary>
    public class RequestStatsSnapshot {
        public Guid DownloadGuid { get; set; }

        public string Rfc { get; set; }

        public Guid CompanyGuid { get; set; }

        public DateTime CreatedUtc { get; set; }

        /// <summary>
        /// Null when MarkCompleted has not run, as for snapshots from GetActiveSnapshots.
        /// </summary>
        public DateTime? CompletedUtc { get; set; }

        public int MetadataEmitidos { get; set; }

        public int MetadataRecibidos { get; set; }

        public int CfdiEmitidos { get; set; }

        public int CfdiRecibidos { get; set; }

        public int CfdiFallidos { get; set; }

        /// <summary>
        /// -1 when the tracker was closed by FlushAll rather than CompleteAndFlush.
        /// </summary>
        public int EstadoFinal { get; set; }

        public double DuracionSegundos { get; set; }

        /// <summary>
        /// Keyed by source plus a suffix of MetaE, MetaR, CfdiE or CfdiR.
        /// </summary>
        public Dictionary<string, int> Contributions { get; set; }

        public int LoginIntentos { get; set; }

        public int LoginExitosos { get; set; }

        public string LoginMetodo { get; set; }

        public double LoginSegundos { get; set; }

        public int SatRechazadas { get; set; }
    }
}
