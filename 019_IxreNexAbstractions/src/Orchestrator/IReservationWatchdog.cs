namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Watchdog periódico que libera reservaciones stale o fallidas.
    /// Usa ProcessManager.UpdateRequestErrorAsync para marcar error SKIPPED preservando progreso.
    /// </summary>
    public interface IReservationWatchdog
    {
        /// <summary>
        /// One watchdog pass, meant to run on a timer.
        /// </summary>
        void Execute();
    }
}
