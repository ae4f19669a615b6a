using System;

namespace IxreNex.Abstractions.Stats
{
    /// <summary>
    /// Factory de trackers por solicitud. Cada request tiene su propio tracker con semáforo.
    /// En canal WS: 1 solicitud = 1 RFC = 1 FIEL = 1 login = 1 sesión.
    /// </summary>
    public interface IRequestStatsRegistry
    {
        /// <summary>
        /// Returns one tracker per download GUID so counts of different requests never mix.
        /// </summary>
        IRequestStatsTracker GetTracker(Guid downloadGuid);
    }
}
