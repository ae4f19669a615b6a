using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IxreNex.Abstractions.Orchestrator.Workers
{
    /// <summary>
    /// Buffer in-memory con snapshot inmutable del backlog de packages.
    /// Un solo worker llena el buffer; los demás lo consumen.
    /// Snapshot se actualiza como máximo cada N segundos (configurable).
    /// El llenado es no-bloqueante: si otro worker ya refresca el buffer, se salta.
    /// </summary>
    public interface IPackageBuffer
    {
        /// <summary>Reemplaza el snapshot actual atómicamente.</summary>
        void Update(IEnumerable<PackageWorkItem> items);

        /// <summary>Retorna el snapshot actual (lectura sin lock durante iteración).</summary>
        IReadOnlyList<PackageWorkItem> GetSnapshot();

        /// <summary>
        /// A one-line summary of the buffer's contents for the log.
        /// </summary>
        Task<string> GetStatisticsAsync();

        /// <summary>Cuántos items hay en el snapshot actual.</summary>
        int Count { get; }

        /// <summary>Remueve todos los items de un package del snapshot. Usado al finalizar un package.</summary>
        void RemoveByPackageId(Guid companyGuid, int packageId);
    }
}
