/*
 * Runs a worker as a background loop whose lifetime is managed by StartAsync, StopAsync and
 * Dispose through a linked cancellation source. StartAsync launches the loop task under that
 * source's token. StopAsync cancels it, waits at most five seconds, then releases the source.
 * ProcessItemsAsync filters a batch of package work items and passes the rest to the strategy,
 * with at most _maxConcurrency running at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Models.Connect;

namespace IxreNex.XmlDownload.Infrastructure
{
    public partial class WorkerLoop : IWorkerLoop, IDisposable
    {
        private readonly IWorkerStrategy _strategy;
        private readonly IPackageBuffer _buffer;
        private readonly GlobalParameters _parameters;
        private readonly int _maxConcurrency;
        private Task? _loopTask;
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Volatile so that WakeUp always reads the latest completion source reference.
        /// </summary>
        private volatile TaskCompletionSource<bool> _wakeUp = new();

        public string WorkerName => _strategy.WorkerName;
        public bool IsRunning => _loopTask != null && !_loopTask.IsCompleted;

        public WorkerLoop(
            IWorkerStrategy strategy,
            IPackageBuffer buffer,
            GlobalParameters parameters,
            int maxConcurrency = 10)
        {
            _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            _buffer = buffer ?? throw new ArgumentNullException(nameof(buffer));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            // A zero or negative limit falls back to 10, so a value of 0 gives 10 concurrent
            // items.
            _maxConcurrency = maxConcurrency > 0 ? maxConcurrency : 10;
        }

        public Task StartAsync(CancellationToken parentToken)
        {
            // A second start while the loop task is unfinished is ignored, so only one loop runs
            // per instance.
            if (IsRunning)
                return Task.CompletedTask;

            // The linked source stops the loop when either the caller's token or StopAsync
            // cancels.
            _cts = CancellationTokenSource.CreateLinkedTokenSource(parentToken);
            // The loop task is stored but not awaited, so StartAsync returns at once.
            _loopTask = RunAsync(_cts.Token);
            return Task.CompletedTask;
        }

        public async Task StopAsync()
        {
            try
            {
                _cts?.Cancel();
            }
            catch (ObjectDisposedException) { }

            if (_loopTask != null && !_loopTask.IsCompleted)
            {
                var timeout = Task.Delay(TimeSpan.FromSeconds(5));
                // WhenAny does not rethrow a faulted loop, so StopAsync finishes normally after at
                // most five seconds.
                var completed = await Task.WhenAny(_loopTask, timeout);
                if (completed != _loopTask)
                    ExceptionManager.ManageException(null, $"WorkerLoop:{WorkerName} timeout 5s al detener", "");
            }

            try { _cts?.Dispose(); } catch (ObjectDisposedException) { }
            _cts = null;
        }

        public void WakeUp()
        {
            // Copying to a local makes the completed check and TrySetResult act on the same
            // instance.
            var tcs = _wakeUp;
            if (!tcs.Task.IsCompleted)
            {
                tcs.TrySetResult(true);
            }
        }

        public void Dispose()
        {
            // Cancels without waiting for the loop task, unlike StopAsync.
            try { _cts?.Cancel(); } catch (ObjectDisposedException) { }
            try { _cts?.Dispose(); } catch (ObjectDisposedException) { }
            _cts = null;
        }

        /// <summary>
        /// Filtra los elementos recibidos y los envía al ProcessPendingAsync del Strategy
        /// con concurrencia limitada.
        /// </summary>
        private async Task ProcessItemsAsync(IReadOnlyList<PackageWorkItem> items, CancellationToken ct)
        {
            // A name containing both "SAT" and "Plat" maps to "WSSAT", because that test comes
            // first. Any name with neither maps to "SCRAP".
            var channel = WorkerName.Contains("SAT") ? "WSSAT"
                      : WorkerName.Contains("Plat") ? "WSPLAT"
                      : "SCRAP";
            int executed = 0;
            int errors = 0;

            using var semaphore = new SemaphoreSlim(_maxConcurrency);

            // Candidates exclude keys the strategy already reports as in flight and packages already
            // completed; any other status is queued again.
            var enqueued = items
                .Where(item => !_strategy.IsAlreadyProcessing(item.Key))
                .Where(item => item.Package.EstatusDescarga != (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO)
                .ToList();

            // ToList starts every task at once, and the semaphore gates them. With 25 candidates
            // and a limit of 10, no more than 10 calls are in progress.
            var tasks = enqueued
                .Select(async item =>
                {
                    // If ct is cancelled here, WaitAsync throws before taking a slot, so the
                    // finally block and its Release never run for that item.
                    await semaphore.WaitAsync(ct);
                    try
                    {
                        await _strategy.ProcessPendingAsync(item, _parameters);
                    }
                    finally
                    {
                        semaphore.Release();
                    }
                })
                .ToList();

            if (tasks.Any())
                await Task.WhenAll(tasks);

            if (WorkerLogger.Instance.IsEnabled(channel))
                if (executed > 0 || errors > 0)
                    WorkerLogger.Instance.Infrastructure(channel, "LoopIteracion",
                        $"{WorkerName} Buffer:{items.Count} Candidatos:{enqueued.Count} Ejecutados:{executed} Errores:{errors}", null);
        }
    }
}
