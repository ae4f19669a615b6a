/*
 * Declares the contract for company rows. It covers single and batched inserts, whole-entity
 * updates and single-field setters for active state, FIEL presence, FIEL status and vote. It also
 * handles the pending-downloads counter and the migration checkpoint. Lookups go by GUID, DSLID or
 * RFC, and there is a physical delete. Every method except the inserts, whole-entity update, RFC
 * lookup and list queries is keyed by company GUID.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.SQLite;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface ICompanyRepository
    {
        Task InsertarAsync(CompanyEntity empresa, CancellationToken cancellationToken = default);
        Task InsertarEnBatchesAsync(IEnumerable<CompanyEntity> empresas, CancellationToken cancellationToken = default);
        Task ActualizarAsync(CompanyEntity empresa, CancellationToken cancellationToken = default);
        Task ActualizarEsActivaAsync(System.Guid companyGuid, bool esActiva, CancellationToken cancellationToken = default);
        Task ActualizarTieneFIELAsync(System.Guid companyGuid, bool tieneFIEL, CancellationToken cancellationToken = default);
        Task ActualizarEstatusFielAsync(System.Guid companyGuid, string? estatusHtml, CancellationToken cancellationToken = default);
        /// <summary>
        /// Bulk form of the previous setter; each tuple pairs a company GUID with a nullable HTML
        /// status, so null is accepted per item.
        /// </summary>
        Task ActualizarEstatusFielBulkAsync(List<(System.Guid CompanyGuid, string? EstatusHtml)> actualizaciones, CancellationToken cancellationToken = default);
        /// <summary>
        /// Incrementing takes the download GUID and request date along with the company, while
        /// decrementing and resetting take only the company GUID.
        /// </summary>
        Task IncrementarPendientesEmpresaAsync(System.Guid companyGuid, System.Guid downloadGuid, System.DateTime fechaSolicitud, CancellationToken cancellationToken = default);
        Task DecrementarPendientesEmpresaAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
        Task ResetPendientesEmpresaAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Sets the pending count to a given value, as opposed to the relative increment and
        /// decrement above.
        /// </summary>
        Task ActualizarPendientesEmpresaAsync(System.Guid companyGuid, int pendientes, CancellationToken cancellationToken = default);
        /// <summary>
        /// Records migration progress as two counts per company: documents migrated and attempts
        /// made.
        /// </summary>
        Task ActualizarCheckpointMigracionAsync(System.Guid companyGuid, int documentosMigrados, int migracionIntentos, CancellationToken cancellationToken = default);
        Task ActualizarVotoFielAsync(System.Guid companyGuid, string votoFiel, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns GUID and vote pairs instead of full CompanyEntity objects.
        /// </summary>
        Task<List<(System.Guid CompanyGuid, string VotoFiel)>> ObtenerEmpresasConVotoFielAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<CompanyEntity>> ObtenerEmpresasCandidatasDescargaAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<CompanyEntity>> ObtenerEmpresasConPendientesAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<CompanyEntity>> ObtenerEmpresasSinPendientesConStorageAsync(CancellationToken cancellationToken = default);
        Task<CompanyEntity?> ObtenerPorGuidAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
        Task<CompanyEntity?> ObtenerPorDSLIDGuidAsync(System.Guid dslidGuid, CancellationToken cancellationToken = default);
        Task<CompanyEntity?> ObtenerPorRFCAsync(string rfc, CancellationToken cancellationToken = default);
        Task<IEnumerable<CompanyEntity>> ObtenerTodasActivasAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<CompanyEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default);
        Task<bool> ExisteAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// A separate call from ActualizarEsActivaAsync, which only sets the active flag to the
        /// bool it receives.
        /// </summary>
        Task EliminarFisicoAsync(System.Guid companyGuid, CancellationToken cancellationToken = default);
    }
}
