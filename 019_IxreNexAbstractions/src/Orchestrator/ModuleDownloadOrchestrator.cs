using System;
using System.Collections.Concurrent;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Guard de reserva para un canal.
    /// </summary>
    public sealed class ReservationEntry
    {
        public DownloadChannel Channel { get; }
        public DateTime ReservedAt { get; }
        public string Reason { get; }
        /// <summary>
        /// Recomputed on every read from DateTime.UtcNow, so ReservedAt must be a UTC time or the
        /// age is off by the local offset.
        /// </summary>
        public TimeSpan Age => DateTime.UtcNow - ReservedAt;

        /// <summary>
        /// Tiempo máximo que un canal puede permanecer reservado.
        /// </summary>
        public TimeSpan Ttl { get; }

        /// <summary>True si el guard excedió su Ttl.</summary>
        public bool IsExpired => Age > Ttl;

        public ReservationEntry(DownloadChannel channel, DateTime reservedAt, string reason, TimeSpan ttl)
        {
            Channel = channel;
            ReservedAt = reservedAt;
            // A null reason is stored as empty, so Reason is never null.
            Reason = reason ?? string.Empty;
            Ttl = ttl;
        }
    }

    /// <summary>
    /// Event args para cambios de estado del canal de descarga
    /// </summary>
    public class ObservableDownloadItemEventArgs : EventArgs
    {
        public IxreNex.Models.ObservableDownloadItem DownloadItem { get; }

        public ObservableDownloadItemEventArgs(IxreNex.Models.ObservableDownloadItem item)
        {
            DownloadItem = item;
        }
    }
}
