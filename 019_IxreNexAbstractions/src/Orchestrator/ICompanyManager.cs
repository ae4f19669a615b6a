using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Gestiona el estado de empresas: habilitar/deshabilitar, favoritos y estado
    /// de solicitudes. Delega persistencia a CompanyRepository.
    /// </summary>
    public interface ICompanyManager
    {
        /// <summary>
        /// Takes the whole company row, not only its GUID.
        /// </summary>
        Task DisableCompany(CompaniesData company);
        Task EnableCompany(CompaniesData company);
        Task MakeFavorite(CompaniesData company);
        Task UnmakeFavorite(CompaniesData company);
        /// <summary>
        /// Summary of request state for every company, with no company filter.
        /// </summary>
        Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus();
    }
}
