using System;
using System.Net;

namespace IxreNex.Abstractions.Cookies
{
    /// <summary>
    /// Entrada de cookies en el cache fiscal SAT.
    /// </summary>
    public sealed class CookieEntry
    {
        public CookieContainer Cookies { get; }
        public DateTime CreatedAtUtc { get; }

        public CookieEntry(CookieContainer cookies, DateTime createdAtUtc)
        {
            // Null is rejected here, so Cookies is never null on a constructed entry.
            Cookies = cookies ?? throw new ArgumentNullException(nameof(cookies));
            CreatedAtUtc = createdAtUtc;
        }

        /// <summary>
        /// True si han pasado más de <paramref name="ttlMinutes"/> minutos desde
        /// la creación.
        /// </summary>
        public bool IsExpired(int ttlMinutes)
            => (DateTime.UtcNow - CreatedAtUtc).TotalMinutes > ttlMinutes;
    }
}
