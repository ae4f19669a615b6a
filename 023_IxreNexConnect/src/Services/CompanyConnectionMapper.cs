using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace IxreNex.Connect.Services
{
    /// <summary>
    /// Mapa thread-safe: ConnectionId -> CompanyGuid.
    /// Permite enviar mensajes SignalR solo a las conexiones de una empresa especifica.
    /// </summary>
    public class CompanyConnectionMapper
    {
        /// <summary>
        /// Static, so every instance and every hub shares this one map for the whole process
        /// lifetime.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Guid> _connectionCompanyMap =
            new ConcurrentDictionary<string, Guid>();

        /// <summary>
        /// Registra una conexion con Guid.Empty (aun no se identifica la empresa).
        /// </summary>
        public static void RegisterConnection(string connectionId)
        {
            // TryAdd leaves an existing entry alone, so a company already assigned is not reset to
            // Guid.Empty.
            _connectionCompanyMap.TryAdd(connectionId, Guid.Empty);
        }

        /// <summary>
        /// Asocia un ConnectionId con una CompanyGuid.
        /// </summary>
        public static void SetCompanyForConnection(string connectionId, Guid companyGuid)
        {
            // Overwrites any earlier value, including Guid.Empty or another company.
            _connectionCompanyMap.AddOrUpdate(connectionId, companyGuid, (key, oldValue) => companyGuid);
        }

        /// <summary>
        /// Obtiene la empresa asociada a una conexion.
        /// </summary>
        public static Guid GetCompanyForConnection(string connectionId)
        {
            // An unknown connection returns Guid.Empty, which looks the same as a registered
            // connection whose company is not yet identified.
            _connectionCompanyMap.TryGetValue(connectionId, out Guid companyGuid);
            return companyGuid;
        }

        /// <summary>
        /// Elimina una conexion del mapa (al desconectar).
        /// </summary>
        public static void RemoveConnection(string connectionId)
        {
            _connectionCompanyMap.TryRemove(connectionId, out _);
        }

        /// <summary>
        /// Obtiene todos los ConnectionId pertenecientes a una empresa.
        /// </summary>
        public static List<string> GetConnectionsForCompany(Guid companyGuid)
        {
            // This scans the whole map and returns a snapshot. Passing Guid.Empty returns every
            // connection still without a company.
            return _connectionCompanyMap
                .Where(kvp => kvp.Value == companyGuid)
                .Select(kvp => kvp.Key)
                .ToList();
        }
    }
}
