using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common;

namespace IxreNex.XmlDownload.Infrastructure
{
    /// <summary>
    /// Ciclo del controlador principal: ejecuta la revisión periódica cada intervalo en segundo
    /// plano hasta que se detiene. Un error en una vuelta se registra y el ciclo sigue.
    /// </summary>
    public class ControllerLoop
    {
        private readonly Func<Task> _check;
        private readonly TimeSpan _interval;
        private CancellationTokenSource _cts;
        private Task _loopTask;

        /// <summary>
        /// The default interval is one minute.
        /// </summary>
        public ControllerLoop(Func<Task> check) : this(check, TimeSpan.FromMinutes(1)) { }

        public ControllerLoop(Func<Task> check, TimeSpan interval)
        {
            _check = check ?? throw new ArgumentNullException(nameof(check));
            _interval = interval;
        }

        public bool IsRunning => _loopTask != null && !_loopTask.IsCompleted;

        public Task StartThread(CancellationToken token = default)
        {
            // A second start while the loop is running is ignored, and the new token is not
            // linked.
            if (IsRunning) return Task.CompletedTask;
            _cts = CancellationTokenSource.CreateLinkedTokenSource(token);
            var ct = _cts.Token;
            _loopTask = Task.Run(async () =>
            {
                while (!ct.IsCancellationRequested)
                {
                    try
                    {
                        // The first check runs at once. The delay starts after each check ends, so
                        // the period is the check's run time plus the interval.
                        await _check();
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, "ControllerLoop", "");
                    }
                    // Cancelling during a check lets that check finish. The loop then exits at the
                    // delay or at the while test.
                    try { await Task.Delay(_interval, ct); }
                    catch (OperationCanceledException) { break; }
                }
            });
            return Task.CompletedTask;
        }

        public async Task StopAsync()
        {
            _cts?.Cancel();
            if (_loopTask != null)
            {
                // The loop catches its own exceptions, so this await normally completes without
                // throwing.
                try { await _loopTask; } catch (OperationCanceledException) { }
            }
        }
    }
}
