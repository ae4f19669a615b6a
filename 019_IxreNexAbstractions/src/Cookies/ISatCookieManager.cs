using System;
using System.Net;
using System.Threading.Tasks;

namespace IxreNex.Abstractions.Cookies
{
    /// <summary>
    /// Gestiona el almacenamiento y recuperación de cookies del portal SAT.
    /// NO usa DPAPI. Las cookies se almacenan en JSON por RFC en disco.
    /// </summary>
    public interface ISatCookieManager
    {
        /// <summary>
        /// Stores the cookies under the RFC key, so a second call for the same RFC targets the same
        /// entry.
        /// </summary>
        Task StoreAsync(string rfc, CookieContainer cookies);
        /// <summary>
        /// Returns a container with the stored cookies for this RFC, restoring them without a new
        /// login.
        /// </summary>
        Task<CookieContainer> TryRestoreAsync(string rfc);
        /// <summary>
        /// Drops the stored cookies for this RFC so the next attempt cannot reuse them.
        /// </summary>
        Task InvalidateAsync(string rfc);
        /// <summary>
        /// Synchronous check, usable before deciding whether to call TryRestoreAsync.
        /// </summary>
        bool IsValid(string rfc);

        /// <summary>
        /// Reporta el resultado de una sesión HTTP contra el SAT usando cookies cacheadas.
        /// Si 3 sesiones consecutivas fallan por cookies enveneadas (SAT 404), invalida la caché
        /// y registra un cooldown para forzar login visible en el próximo intento.
        /// </summary>
        void ReportSessionOutcome(string rfc, bool sessionWorked);

        /// <summary>
        /// TTL efectivo para un RFC. Retorna TtlMinutes si no hay cooldown activo,
        /// o CooldownTtlMinutes si invalidaciones excesivas activaron el cooldown.
        /// </summary>
        int GetEffectiveTtl(string rfc);

        /// <summary>
        /// Cuándo se crearon las cookies para un RFC. Null si no hay cookies almacenadas.
        /// </summary>
        DateTime? GetCookieCreatedAt(string rfc);
    }
}
