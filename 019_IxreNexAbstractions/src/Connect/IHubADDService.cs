/*
 * Declares awaitable calls that check SACI availability, list and read ADD companies, create a
 * company in ADD from a CompaniesData record, and start a migration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Abstractions.Connect
{
    public interface IHubADDService
    {
        Task<SaciAvailabilityResult> GetSaciAvailabilityAsync();
        Task<List<IxreNex.Models.ADD.Company>> GetAddCompanyList(string rfc);
        /// <summary>
        /// Has two overloads: one filtered by an RFC string and one that takes no argument.
        /// </summary>
        Task<List<IxreNex.Models.ADD.Company>> GetCompanies(string RFC);
        Task<List<IxreNex.Models.ADD.Company>> GetCompanies();
        Task<IxreNex.Models.ADD.Company> GetCompanyInfo(Guid guidCompany);
        Task<AddCompanyresponse> CreateCompanyInADD(CompaniesData company);
        /// <summary>
        /// Guidempresa is nullable, so a caller may start the migration without giving a company
        /// Guid.
        /// </summary>
        Task StartMigrationToCompanies(Guid? Guidempresa);
    }
}
