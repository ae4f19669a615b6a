using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    public partial class StorageQueryFacade
    {
        /// <summary>
        /// True while a schema update of the company runs (StorageFacade.UpdateSchemaFiles).
        /// </summary>
        public Task<bool> HasDownloadedFilesInProgressAsync(SchemaDataValidate schemaData, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(schemaData != null && StorageFacade.SchemaUpdatesInProgress.ContainsKey(schemaData.CompanyGuid));
        }
    }
}
