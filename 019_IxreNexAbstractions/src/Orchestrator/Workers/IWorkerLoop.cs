using System;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.Abstractions.Orchestrator.Workers
{
    /// <summary>
    /// Loop que ejecuta una estrategia de trabajo periódicamente.
    /// El CancellationToken OBLIGATORIO en StartAsync y no se puede retener,
    /// para que la cancelación siempre fluya desde el caller.
    /// </summary>
    public interface IWorkerLoop : IDisposable
    {
        /// <summary>
        /// Name used to tell loops apart in logs.
        /// </summary>
        string WorkerName { get; }
        bool IsRunning { get; }

        /// <summary>Inicia el loop. El ct es obligatorio — el caller es el orquestador.</summary>
        Task StartAsync(CancellationToken parentToken);

        /// <summary>
        /// Stops the loop started by StartAsync.
        /// </summary>
        Task StopAsync();

        /// <summary>
        /// Despierta el worker si está durmiendo, para que evalúe inmediatamente
        /// sin esperar a que expire el intervalo configurado.
        /// No-op si el worker está procesando o ya está despierto.
        /// </summary>
        void WakeUp();
    }
}
