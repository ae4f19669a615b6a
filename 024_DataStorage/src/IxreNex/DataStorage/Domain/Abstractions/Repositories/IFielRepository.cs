/*
 * Declares storage of FIEL records. It offers single and bulk insert, update and listing of all
 * records, plus lookup and deletion by company GUID, where the lookup's nullable result covers a
 * company without a FIEL.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface IFielRepository
    {
        Task InsertarAsync(FielEntity fiel, CancellationToken cancellationToken = default);
        Task InsertarFielesBulkAsync(IEnumerable<FielEntity> fieles, CancellationToken cancellationToken = default);
        Task ActualizarAsync(FielEntity fiel, CancellationToken cancellationToken = default);
        Task<FielEntity?> ObtenerPorCompanyGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<FielEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default);
        Task EliminarAsync(Guid companyGuid, CancellationToken cancellationToken = default);
    }
}
