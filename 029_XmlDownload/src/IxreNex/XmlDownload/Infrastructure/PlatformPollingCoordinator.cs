using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;

namespace IxreNex.XmlDownload.Infrastructure
{
    /// <summary>
    /// Coordina el sondeo de las solicitudes de la plataforma y los leases por paquete de los
    /// workers: registra las solicitudes en espera, marca como fallidas las que exceden el tiempo
    /// de espera, lleva las pausas por rechazo y evita que una llave se trabaje dos veces a la vez.
    /// </summary>
    public class PlatformPollingCoordinator : IPlatformPollingCoordinator
    {
        /// <summary>
        /// 15 × 60 × 1000 = 900,000 ms.
        /// </summary>
        public const int DefaultPollTimeoutMs = 15 * 60 * 1000;
        private static readonly TimeSpan RejectionCooldown = TimeSpan.FromMinutes(5);

        private readonly Func<string> _tokenProvider;
        private readonly string _baseUrl;
        private readonly int _timeoutMs;
        private readonly ConcurrentDictionary<Guid, PlatformPollEntry> _entries = new ConcurrentDictionary<Guid, PlatformPollEntry>();
        private readonly ConcurrentDictionary<int, DateTime> _rejections = new ConcurrentDictionary<int, DateTime>();
        private readonly ConcurrentDictionary<string, DateTime> _leases = new ConcurrentDictionary<string, DateTime>();
        private readonly PlatformPollingMetrics _metrics = new PlatformPollingMetrics();
        private CancellationTokenSource _cts;
        private Task _loop;

        public PlatformPollingCoordinator(Func<string> tokenProvider, string baseUrl, int timeoutMs)
        {
            _tokenProvider = tokenProvider;
            _baseUrl = baseUrl;
            // Zero or a negative value falls back to the 15-minute default.
            _timeoutMs = timeoutMs > 0 ? timeoutMs : DefaultPollTimeoutMs;
            // The loop reads this before every delay, so changing CurrentIntervalMs changes its
            // pace.
            _metrics.CurrentIntervalMs = 5000;
        }

        public int ActiveCount => _entries.Count;

        public void Register(PlatformPollEntry entry)
        {
            if (entry == null) return;
            // A RegisteredAt already set by the caller is kept. Registering the same RequestId
            // again therefore does not restart its timeout unless RegisteredAt is default.
            if (entry.RegisteredAt == default) entry.RegisteredAt = DateTime.UtcNow;
            _entries[entry.RequestId] = entry;
            _metrics.PeakActiveCount = Math.Max(_metrics.PeakActiveCount, _entries.Count);
        }

        public bool Unregister(Guid requestId) => _entries.TryRemove(requestId, out _);

        public bool IsRegistered(Guid requestId) => _entries.ContainsKey(requestId);

        /// <summary>
        /// A new rejection restarts the 5-minute cooldown from now.
        /// </summary>
        public void ReportRejection(int packageId, string reason) => _rejections[packageId] = DateTime.UtcNow.Add(RejectionCooldown);

        public bool IsInRejectionCooldown(int packageId, out DateTime until)
        {
            // After the cooldown passes, this returns false, but HasRejectionHistory stays true
            // until ClearRejection.
            if (_rejections.TryGetValue(packageId, out until) && until > DateTime.UtcNow)
                return true;
            until = default;
            return false;
        }

        public bool HasRejectionHistory(int packageId) => _rejections.ContainsKey(packageId);

        public void ClearRejection(int packageId) => _rejections.TryRemove(packageId, out _);

        public PlatformPollingMetrics GetMetrics() => _metrics;

        public ICollection<string> GetInflightKeys()
        {
            return _leases.Keys.ToList();
        }

        public async Task ExecuteWithLeaseAsync(string rfc, string key, PlatformKind platform, Func<CancellationToken, Task> work, int leaseSeconds, int renewSeconds)
        {
            if (string.IsNullOrWhiteSpace(key) || work == null) return;
            // Platform and RFC are part of the lease key, so the same key on another platform or
            // RFC can run concurrently.
            var leaseKey = $"{platform}|{rfc}|{key}";
            // When the key is already leased, this returns at once without running the work, and
            // the caller cannot tell the two cases apart.
            if (!_leases.TryAdd(leaseKey, DateTime.UtcNow))
                return;
            try
            {
                // leaseSeconds ≤ 0 gives 960 s (16 min). The token only stops work that observes
                // it.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(leaseSeconds > 0 ? leaseSeconds : 960));
                await work(cts.Token);
            }
            catch (OperationCanceledException)
            {
                // Any cancellation is counted as a timeout. Other exceptions propagate after the
                // lease is freed in finally.
                _metrics.TimeoutCount++;
            }
            finally
            {
                _leases.TryRemove(leaseKey, out _);
            }
        }

        public Task StartAsync(CancellationToken parentToken)
        {
            if (_loop != null && !_loop.IsCompleted) return Task.CompletedTask;
            _cts = CancellationTokenSource.CreateLinkedTokenSource(parentToken);
            var ct = _cts.Token;
            _loop = Task.Run(async () =>
            {
                while (!ct.IsCancellationRequested)
                {
                    await ExpireAsync();
                    try { await Task.Delay(_metrics.CurrentIntervalMs, ct); }
                    catch (OperationCanceledException) { break; }
                }
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Las solicitudes que esperan más del tiempo configurado se dan de baja y se avisa a su
        /// callback de falla.
        /// </summary>
        private async Task ExpireAsync()
        {
            _metrics.TotalPolls++;
            foreach (var entry in _entries.Values.ToList())
            {
                // With the default timeout, an entry registered 14 minutes ago is skipped. It is
                // expired on the first pass after 15 minutes, so it can linger up to one interval
                // longer.
                if ((DateTime.UtcNow - entry.RegisteredAt).TotalMilliseconds < _timeoutMs) continue;
                // TryRemove guards against a concurrent Unregister, so OnFailed runs at most once
                // per entry.
                if (!_entries.TryRemove(entry.RequestId, out _)) continue;
                _metrics.TimeoutCount++;
                _metrics.FailedCount++;
                try
                {
                    if (entry.OnFailed != null)
                        await entry.OnFailed(entry, "Tiempo de espera de la plataforma agotado");
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "PlatformPollingCoordinator", "");
                }
            }
        }

        public async Task StopAsync()
        {
            _cts?.Cancel();
            if (_loop != null)
            {
                try { await _loop; } catch (OperationCanceledException) { }
            }
        }

        /// <summary>
        /// Cancels the loop without awaiting it. StopAsync is the call that waits for the loop to
        /// end.
        /// </summary>
        public void Dispose()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _cts = null;
        }
    }
}
