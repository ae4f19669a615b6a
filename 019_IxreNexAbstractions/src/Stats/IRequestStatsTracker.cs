namespace IxreNex.Abstractions.Stats
{
    /// <summary>
    /// Tracker de diagnóstico VOLÁTIL (in-memory) para una solicitud de descarga.
    /// No persiste, no evalúa condiciones de negocio — solo cuenta y logea.
    /// Cada request/grupo RFC tiene su propio tracker con semáforo propio.
    /// </summary>
    public interface IRequestStatsTracker
    {
        /// <summary>
        /// Records duration in seconds and the login method for diagnostics only.
        /// </summary>
        void RecordLogin(bool loginSuccess, string metodo, double segundos);
        /// <summary>
        /// Counts one rejection by SAT for this request.
        /// </summary>
        void RecordSatRejection();
    }
}
