using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common;

namespace IxreNex.XmlDownload.Infrastructure
{
    public partial class WorkerLoop
    {
        /// <summary>
        /// Ciclo del worker: en cada vuelta espera su intervalo o una señal (WakeUp) y, si la
        /// estrategia está habilitada, procesa lo que haya en el buffer de paquetes.
        /// </summary>
        private async Task RunAsync(CancellationToken ct)
        {
            // Yields first so StartAsync returns before the first iteration runs.
            await Task.Yield();
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    if (_strategy.IsEnabled(_parameters))
                    {
                        var items = _buffer.GetSnapshot();
                        if (items.Count > 0)
                            await ProcessItemsAsync(items, ct);
                    }
                }
                catch (OperationCanceledException) when (ct.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"WorkerLoop:{WorkerName}", "");
                }

                var wake = _wakeUp;
                try
                {
                    await Task.WhenAny(Task.Delay(_strategy.Interval, ct), wake.Task);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                if (wake.Task.IsCompleted)
                    _wakeUp = new TaskCompletionSource<bool>();
            }
        }
    }
}
