using System;
using System.Collections.Generic;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Registro thread-safe de reservaciones de key. Cada llave (ej "RFC_GUID")
    /// solo puede estar reservada por UN canal a la vez. Esto evita que scraping y WS
    /// procesen el mismo request simultáneamente.
    /// </summary>
    public interface IChannelReservationRegistry
    {
        /// <summary>
        /// Reserva la key para un canal. Si ya está reservada, sobreescribe (warning).
        /// </summary>
        void Reserve(string key, DownloadChannel channel, string reason, TimeSpan ttl);

        /// <summary>
        /// Libera la reservación solo si el canal indicado es el dueño.
        /// Retorna true si liberó, false si el canal no era el dueño.
        /// </summary>
        bool Release(string key, DownloadChannel channel);

        /// <summary>
        /// True si la key está reservada por el canal indicado.
        /// </summary>
        bool IsReservedBy(string key, DownloadChannel channel);

        /// <summary>
        /// True si la key está reservada por CUALQUIER canal.
        /// </summary>
        bool HasAnyReservation(string key);

        /// <summary>
        /// A snapshot of the keys; reservations may change right after the call.
        /// </summary>
        IReadOnlyCollection<string> GetAllReservedKeys();

        /// <summary>
        /// Retorna reservaciones cuyo TTL expiró. El caller decide qué hacer.
        /// </summary>
        IReadOnlyList<(string Key, ReservationEntry Entry)> GetExpiredReservations();

        /// <summary>
        /// Retorna reservaciones con antigüedad superior al threshold (máximo observado).
        /// Usado para detectar workers colgados que pasan CheckTimeTable sin procesar.
        /// </summary>
        IEnumerable<(string Key, ReservationEntry Entry)> GetAgedReservations(TimeSpan threshold);

        /// <summary>
        /// Cuenta de reservaciones activas por canal (para métricas/logs).
        /// </summary>
        IReadOnlyDictionary<DownloadChannel, int> GetCountByChannel();

        /// <summary>Force-remove reservaciones stale o failed (usado por ReservationWatchdog).</summary>
        void ForceRelease(string key);
    }
}
