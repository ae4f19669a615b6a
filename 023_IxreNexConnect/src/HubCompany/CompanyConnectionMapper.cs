using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace IxreNex.Connect.HubCompany
{
    public class CompanyConnectionMapper
    {
        // Mapeo de conexiones a c贸digos de compa帽铆a
        private static readonly ConcurrentDictionary<string, Guid> _connectionCompanyMap = 
            new ConcurrentDictionary<string, Guid>();

        // M茅todo para registrar la conexi贸n
        public static void RegisterConnection(string connectionId)
        {
            // TryAdd never overwrites, so registering again keeps any company already set.
            _connectionCompanyMap.TryAdd(connectionId, Guid.Empty);  // Inicializa sin c贸digo de compa帽铆a
        }

        // M茅todo para asignar un c贸digo de compa帽铆a a una conexi贸n
        public static void SetCompanyForConnection(string connectionId, Guid companyGuid)
        {
            // Creates the entry even if the connection was never registered.
            _connectionCompanyMap.AddOrUpdate(connectionId, companyGuid, (key, oldValue) => companyGuid);
        }

        // Obtener el c贸digo de compa帽铆a asociado a una conexi贸n
        public static Guid GetCompanyForConnection(string connectionId)
        {
            Guid companyGuid;
            // On a miss the out value is Guid.Empty, so an unknown connection and an unassigned
            // one look the same.
            _connectionCompanyMap.TryGetValue(connectionId, out companyGuid);
            return companyGuid;  // Devuelve Guid.Empty si no se ha asignado un c贸digo de compa帽铆a
        }

        // M茅todo para eliminar una conexi贸n
        public static void RemoveConnection(string connectionId)
        {
            _connectionCompanyMap.TryRemove(connectionId, out _);
        }

        public static List<string> GetConnectionsForCompany(Guid companyGuid)
        {
            // Scans every connection on each call. Enumeration does not lock, so entries changed
            // during the scan may or may not appear. Passing Guid.Empty lists the connections that
            // have no company yet.
            return _connectionCompanyMap
                .Where(kvp => kvp.Value == companyGuid)
                .Select(kvp => kvp.Key)
                .ToList();
        }
    }
}
