using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    /// <summary>
    /// Items are only inserted and read here. Updates change the DSLID found by RFC, and there is
    /// no delete.
    /// </summary>
    public interface IADDListRepository
    {
        // Insertar un nuevo elemento en la lista ADD
        Task InsertarAsync(ADDListEntity item, CancellationToken cancellationToken = default);

        // Actualizar los datos de la Lista ADD en DSLID
        Task ActualizarAsync(System.Guid DSLID, string RFC, CancellationToken cancellationToken = default);

        // Obtener todos los elementos de la lista ADD
        Task<IEnumerable<ADDListEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default);
    }
}
