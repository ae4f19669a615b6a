using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// El catálogo de empresas y sus FIEL (ICompanyManager) que pide el hub de empresas, por el
    /// servicio de empresas sobre el almacén.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        /// <summary>
        /// Every member in this part forwards its arguments unchanged to _companyManager. The
        /// orchestrator adds no checks, locking or notification of its own, so a null argument or
        /// an unknown guid is handled entirely by the company manager.
        /// </summary>
        public Task SelectCompanyAsync(SelectedCompany company, ICompanyServicePush client) => _companyManager.SelectCompanyAsync(company, client);

        /// <summary>
        /// isNewAdd is passed through as given. Whether the company is linked to an ADD is decided
        /// by the company manager, not here.
        /// </summary>
        public Task<CompanyOperationResult> CreateCompanyAsync(CompaniesData company, FielRow fiel, bool isNewAdd) => _companyManager.CreateCompanyAsync(company, fiel, isNewAdd);

        public Task LinkCompanyToAddAsync(CompaniesData company, Guid? addID) => _companyManager.LinkCompanyToAddAsync(company, addID);

        public Task<CompaniesData> CreateCompanyFromFielAsync(FielRow fiel, string companyName, Guid? dslId) => _companyManager.CreateCompanyFromFielAsync(fiel, companyName, dslId);

        public Task CreateXmlCompanyAsync(IxreNex.Models.ADD.Company addCompany, FielRow fiel) => _companyManager.CreateXmlCompanyAsync(addCompany, fiel);

        public Task<bool> ToggleCompanyFavoriteAsync(Guid companyGuid) => _companyManager.ToggleCompanyFavoriteAsync(companyGuid);

        public Task<string> ToggleCompanyEnableAsync(Guid companyGuid) => _companyManager.ToggleCompanyEnableAsync(companyGuid);

        /// <summary>
        /// The onRestored callback is handed on untouched. The orchestrator never awaits or invokes
        /// it itself.
        /// </summary>
        public Task<ToggleCompanyDelete> ToggleCompanyDeleteAsync(Guid companyGuid, CompanyActionData companyActionData, Func<CompaniesData, Task> onRestored) => _companyManager.ToggleCompanyDeleteAsync(companyGuid, companyActionData, onRestored);

        public Task<List<CompaniesData>> FindBlockedCompanyByDslIdAsync(Guid dslid, string rfc) => _companyManager.FindBlockedCompanyByDslIdAsync(dslid, rfc);

        public Task<CompaniesData> GetCompanyAsync(Guid companyGuid) => _companyManager.GetCompanyAsync(companyGuid);

        public Task<List<CompaniesData>> GetAllCompaniesAsync() => _companyManager.GetAllCompaniesAsync();

        public Task<string> GetAllCompaniesWithStatusAsync() => _companyManager.GetAllCompaniesWithStatusAsync();

        public Task<List<string>> GetAllCompaniesGuidAsync() => _companyManager.GetAllCompaniesGuidAsync();

        public Task<Guid?> GetCompanyDSLIDAsync(Guid companyGuid) => _companyManager.GetCompanyDSLIDAsync(companyGuid);

        public Task<bool> CompanyIsDeletedAsync(Guid companyGuid) => _companyManager.CompanyIsDeletedAsync(companyGuid);

        public Task SaveCompanyAsync(CompaniesData company) => _companyManager.SaveCompanyAsync(company);

        public Task UpdateCompanyAsync(CompaniesData company) => _companyManager.UpdateCompanyAsync(company);

        public Task DeleteCompanyAsync(CompaniesData company) => _companyManager.DeleteCompanyAsync(company);

        public Task<SelectedCompany> SelectCompanyByGuidAsync(Guid companyGuid) => _companyManager.SelectCompanyByGuidAsync(companyGuid);

        public Task<SelectedCompany> SelectCompanyByDslIdAsync(Guid dslid) => _companyManager.SelectCompanyByDslIdAsync(dslid);

        public Task<SelectCompanyAndValidate> SelectCompanyAndValidateAsync(Guid companyGuid) => _companyManager.SelectCompanyAndValidateAsync(companyGuid);

        public Task<bool> ValidateCompanyUniquenessAsync(string rfc, string name) => _companyManager.ValidateCompanyUniquenessAsync(rfc, name);

        public Task<CompaniesAndFielData> GetCompanyAndFielAsync(Guid companyGuid, string rfc) => _companyManager.GetCompanyAndFielAsync(companyGuid, rfc);

        public Task<List<FielRow>> GetAllFielsAsync() => _companyManager.GetAllFielsAsync();

        public Task<FielRow> GetFielAsync(Guid companyGuid) => _companyManager.GetFielAsync(companyGuid);

        public Task SaveFielAsync(FielRow fiel) => _companyManager.SaveFielAsync(fiel);

        public Task UpdateFielAsync(FielRow fiel) => _companyManager.UpdateFielAsync(fiel);

        public Task DeleteFielAsync(FielRow fiel) => _companyManager.DeleteFielAsync(fiel);

        public Task DeleteFielByGuidAsync(Guid companyGuid) => _companyManager.DeleteFielByGuidAsync(companyGuid);

        /// <summary>
        /// certData reaches the company manager as received, with no trimming or decoding first.
        /// </summary>
        public Task<bool> IsCertificateValidAsync(string certData) => _companyManager.IsCertificateValidAsync(certData);
    }
}
