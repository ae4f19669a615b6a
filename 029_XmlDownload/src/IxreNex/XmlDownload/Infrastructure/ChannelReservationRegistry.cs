using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Abstractions.Orchestrator;

namespace IxreNex.XmlDownload.Infrastructure
{
    /// <summary>
    /// Registro de reservas de llaves de paquete por canal (WsSat, WsPlat, Scraping): una llave
    /// reservada por un canal no la toma otro hasta que se libera o vence su TTL.
    /// </summary>
    public class ChannelReservationRegistry : IChannelReservationRegistry
    {
        private readonly ConcurrentDictionary<string, ReservationEntry> _reservations = new ConcurrentDictionary<string, ReservationEntry>();

        public void Reserve(string key, DownloadChannel channel, string reason, TimeSpan ttl)
        {
            if (string.IsNullOrEmpty(key)) return;
            // This overwrites any existing entry, including another channel's unexpired
            // reservation, and restarts its age.
            _reservations[key] = new ReservationEntry(channel, DateTime.UtcNow, reason, ttl);
        }

        public bool Release(string key, DownloadChannel channel)
        {
            if (string.IsNullOrEmpty(key)) return false;
            // Removing by key and value only deletes the entry read above. If another call
            // replaced it in between, the new reservation survives.
            if (_reservations.TryGetValue(key, out var entry) && entry.Channel == channel)
                return ((ICollection<KeyValuePair<string, ReservationEntry>>)_reservations).Remove(new KeyValuePair<string, ReservationEntry>(key, entry));
            return false;
        }

        public bool IsReservedBy(string key, DownloadChannel channel)
        {
            // Expired entries count as not reserved, but they stay in the dictionary until
            // released or force-released.
            return key != null && _reservations.TryGetValue(key, out var entry) && entry.Channel == channel && !entry.IsExpired;
        }

        public bool HasAnyReservation(string key)
        {
            return key != null && _reservations.TryGetValue(key, out var entry) && !entry.IsExpired;
        }

        /// <summary>
        /// The result also includes expired keys.
        /// </summary>
        public IReadOnlyCollection<string> GetAllReservedKeys()
        {
            return _reservations.Keys.ToList();
        }

        public IReadOnlyList<(string Key, ReservationEntry Entry)> GetExpiredReservations()
        {
            return _reservations.Where(kv => kv.Value.IsExpired).Select(kv => (kv.Key, kv.Value)).ToList();
        }

        public IEnumerable<(string Key, ReservationEntry Entry)> GetAgedReservations(TimeSpan threshold)
        {
            return _reservations.Where(kv => kv.Value.Age > threshold).Select(kv => (kv.Key, kv.Value)).ToList();
        }

        public IReadOnlyDictionary<DownloadChannel, int> GetCountByChannel()
        {
            return _reservations.Values.GroupBy(e => e.Channel).ToDictionary(g => g.Key, g => g.Count());
        }

        public void ForceRelease(string key)
        {
            // Removes the key whatever channel holds it.
            if (key != null) _reservations.TryRemove(key, out _);
        }
    }
}
