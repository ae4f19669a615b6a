/*
 * Declares storage of scrape request entities: single and multiple insert, whole-entity update,
 * listing of all, and deletion by integer id. The lookup of the latest request for one company
 * returns a nullable result.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface IScrappRequestRepository
    {
        Task InsertarAsync(IxreNex.DataStorage.Domain.Entites.DownloadScrappRequestEntity request, CancellationToken cancellationToken = default);
        Task InsertarVariosAsync(IEnumerable<IxreNex.DataStorage.Domain.Entites.DownloadScrappRequestEntity> requests, CancellationToken cancellationToken = default);
        Task ActualizarAsync(IxreNex.DataStorage.Domain.Entites.DownloadScrappRequestEntity request, CancellationToken cancellationToken = default);
        /// <summary>
        /// This is the only lookup scoped to a company GUID; deletion uses the integer row id
        /// instead.
        /// </summary>
        Task<IxreNex.DataStorage.Domain.Entites.DownloadScrappRequestEntity?> ObtenerUltimoPorCompanyAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<IxreNex.DataStorage.Domain.Entites.DownloadScrappRequestEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default);
        Task EliminarAsync(int id, CancellationToken cancellationToken = default);
    }
}
