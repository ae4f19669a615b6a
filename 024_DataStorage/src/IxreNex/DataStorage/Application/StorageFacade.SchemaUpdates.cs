using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// La versión de esquema del ADD de cada empresa: su comparación con la última y la vuelta de
    /// la empresa a la validación de esquemas, que los actualiza en el ADD.
    /// </summary>
    public partial class StorageFacade
    {
        /// <summary>Empresas con una actualización de esquemas en curso.</summary>
        internal static readonly ConcurrentDictionary<Guid, byte> SchemaUpdatesInProgress = new ConcurrentDictionary<Guid, byte>();

        public async Task<bool> IsUpToDateSchemaCFDIVersion(Guid companyGuid, string version)
        {
            var empresa = await _companies.ObtenerPorGuidAsync(companyGuid);
            return empresa != null && !string.IsNullOrEmpty(version) && empresa.AddSchemaVersion == version;
        }

        public Task<bool> IsUpToDateSchemaReceptionVersion(Guid companyGuid, string version) => IsUpToDateSchemaCFDIVersion(companyGuid, version);

        public async Task UpdateSchemaFiles(FiscalDocumentType type, Guid companyGuid, System.Net.ICredentials credentials)
        {
            if (!SchemaUpdatesInProgress.TryAdd(companyGuid, 0))
                return;
            try
            {
                await ResetSchemaValidationAsync(companyGuid);
            }
            finally
            {
                SchemaUpdatesInProgress.TryRemove(companyGuid, out _);
            }
        }

        public Task TryUpdatingIndicesCatalog(Guid companyGuid) => UpdateSchemaFiles(FiscalDocumentType.All, companyGuid, null);
    }
}
