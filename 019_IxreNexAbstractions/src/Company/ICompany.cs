/*
 * Declares the awaitable contract for reading, saving, toggling, validating and linking company
 * records. Callers find companies by their Guid or by a DSLID, and several operations pass a
 * FielRow alongside the CompaniesData record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.ADD;


namespace IxreNex.Abstractions.Company
{
    public interface ICompany
    {
        Task<CompaniesData> GetCompany(Guid companyGuid);
        Task<List<CompaniesData>> GetAllCompanies();

        /// <summary>
        /// Returns one string rather than a list of records, unlike GetAllCompanies.
        /// </summary>
        Task<string> GetAllCompaniesWithStatus();
        /// <summary>
        /// Returns the company Guids as strings, not as Guid values.
        /// </summary>
        Task<List<string>> GetAllCompaniesGuid();
        /// <summary>
        /// The nullable result allows a company with no DSLID to be reported as null.
        /// </summary>
        Task<Guid?> GetCompanyDSLID(Guid companyGuid);

        Task<bool> CompanyIsDeleted(Guid companyGuid);

        Task SaveCompany(CompaniesData company);

        /// <summary>
        /// fiel defaults to null, so a caller can update the company without a FielRow.
        /// </summary>
        Task UpdateCompany(CompaniesData company, FielRow fiel = null);

        Task DeleteCompany(CompaniesData company);
        Task<SelectedCompany> SelectCompanyByGuid(Guid companyGuid);
        Task<SelectedCompany> SelectCompanyByDSLID(Guid dslid);
        Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid companyGuid);
        /// <summary>
        /// currentGuid is passed as a string, unlike the Guid parameters of the other methods.
        /// </summary>
        Task<bool> ValidateCompanyUniqueness(string rfc, string name, string currentGuid);
        Task<CompaniesAndFielData> GetCompanyAndFiel(Guid companyGuid, string rfc);
        Task<bool> ToggleCompanyFavoriteStatus(Guid companyGuid);
        Task<ToggleCompanyDelete> ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData);
        Task<string> ToggleCompanyEnable(Guid guidCompany);
        Task<string> CreateCompany(CompaniesData company, FielRow fiel, bool isNewAdd);
        Task LinkCompanyToADD(CompaniesData company, Guid? addID);
        Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId);

        Task CreateXMLCompany(IxreNex.Models.ADD.Company addCompany, FielRow fiel);

        Task SaveBlackList(ADDList addItem);
        /// <summary>
        /// rfc defaults to an empty string, so a caller may pass only the DSLID.
        /// </summary>
        Task<List<CompaniesData>> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "");
        Task ValidateAndUpdateSchemas(Guid companyGuid);
    }
}
