/*
 * Declares the company-facing operations: enabling, favouriting and deleting companies, and
 * creating them from data, a FIEL or an ADD company. It also looks companies up by GUID or DSL id
 * and reads or writes their FIEL rows. Most members take or return CompaniesData, SelectedCompany
 * or FielRow. SelectCompanyAsync takes an ICompanyServicePush client alongside the company and
 * returns no value.
 */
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
        /// These four act on a loaded CompaniesData, while the Toggle members further down work
        /// from only a company GUID.
        /// </summary>
        Task DisableCompany(CompaniesData company);
        Task EnableCompany(CompaniesData company);
        Task MakeFavorite(CompaniesData company);
        Task UnmakeFavorite(CompaniesData company);
        Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus();

        // The company catalogue and its FIEL, as the company hub's handler calls them.
        Task SelectCompanyAsync(IxreNex.Models.Storage.SelectedCompany company, IxreNex.Abstractions.Connect.ICompanyServicePush client);
        Task<CompanyOperationResult> CreateCompanyAsync(CompaniesData company, FielRow fiel, bool isNewAdd);
        Task LinkCompanyToAddAsync(CompaniesData company, System.Guid? addID);
        Task<CompaniesData> CreateCompanyFromFielAsync(FielRow fiel, string companyName, System.Guid? dslId);
        Task CreateXmlCompanyAsync(IxreNex.Models.ADD.Company addCompany, FielRow fiel);
        Task<bool> ToggleCompanyFavoriteAsync(System.Guid companyGuid);
        Task<string> ToggleCompanyEnableAsync(System.Guid companyGuid);
        /// <summary>
        /// Besides the GUID and CompanyActionData, takes an async callback over CompaniesData. It
        /// returns a ToggleCompanyDelete instead of the bool or string the other toggles return.
        /// </summary>
        Task<ToggleCompanyDelete> ToggleCompanyDeleteAsync(System.Guid companyGuid, CompanyActionData companyActionData, System.Func<CompaniesData, Task> onRestored);
        Task<List<CompaniesData>> FindBlockedCompanyByDslIdAsync(System.Guid dslid, string rfc);
        Task<CompaniesData> GetCompanyAsync(System.Guid companyGuid);
        Task<List<CompaniesData>> GetAllCompaniesAsync();
        /// <summary>
        /// Returns one string, not a list, unlike GetAllCompaniesAsync.
        /// </summary>
        Task<string> GetAllCompaniesWithStatusAsync();
        Task<List<string>> GetAllCompaniesGuidAsync();
        Task<System.Guid?> GetCompanyDSLIDAsync(System.Guid companyGuid);
        Task<bool> CompanyIsDeletedAsync(System.Guid companyGuid);
        Task SaveCompanyAsync(CompaniesData company);
        Task UpdateCompanyAsync(CompaniesData company);
        Task DeleteCompanyAsync(CompaniesData company);
        Task<IxreNex.Models.Storage.SelectedCompany> SelectCompanyByGuidAsync(System.Guid companyGuid);
        Task<IxreNex.Models.Storage.SelectedCompany> SelectCompanyByDslIdAsync(System.Guid dslid);
        Task<SelectCompanyAndValidate> SelectCompanyAndValidateAsync(System.Guid companyGuid);
        Task<bool> ValidateCompanyUniquenessAsync(string rfc, string name);
        Task<CompaniesAndFielData> GetCompanyAndFielAsync(System.Guid companyGuid, string rfc);
        /// <summary>
        /// The FIEL members from here on have the same shapes as those of IFiel, with Async names
        /// and DeleteFielByGuidAsync in place of the GUID overload of DeleteFiel.
        /// </summary>
        Task<List<FielRow>> GetAllFielsAsync();
        Task<FielRow> GetFielAsync(System.Guid companyGuid);
        Task SaveFielAsync(FielRow fiel);
        Task UpdateFielAsync(FielRow fiel);
        Task DeleteFielAsync(FielRow fiel);
        Task DeleteFielByGuidAsync(System.Guid companyGuid);
        Task<bool> IsCertificateValidAsync(string certData);
    }
}
