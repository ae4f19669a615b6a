using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Application.DTOs;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Contract for matching remote archive DSLIDs to local companies. Each result stays in the
    /// returned list so the UI can show both matched and unmatched entries.
    /// </summary>
    public interface IDslidReconciliationService
    {
        /// <summary>
        /// Reconcilia DSLIDs de ADD con empresas locales.
        /// Procesa todos los resultados y retorna la lista para tracking en UI.
        /// </summary>
        Task<List<DslidReconciliationResult>> ReconcileAsync(
            List<Company> addCompanies,
            IEnumerable<CompaniesData> localCompanies,
            CancellationToken ct = default);

        /// <summary>
        /// Inserta manualmente un mapeo DSLID ⇔ empresa cuando ningún
        /// identificador natural machea (requiere confirmación del usuario vía UI).
        /// </summary>
        Task ManualLinkAsync(
            Guid addDslid,
            string addRfc,
            Guid localCompanyGuid,
            CancellationToken ct = default);

        /// <summary>
        /// Obtiene DSLIDs pendientes de confirmación manual.
        /// Útil para mostrar en configuraciones.
        /// </summary>
        List<DslidReconciliationResult> GetPendingManualLinks();
    }
}
