/*
 * Combines the company, Fiel and scraping contracts into one hub interface.
 */
using System.Threading.Tasks;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage;

namespace IxreNex.Abstractions.Connect
{
    public interface IHubCompanyService : IxreNex.Abstractions.Company.ICompany, IxreNex.Abstractions.Fiel.IFiel, IxreNex.Abstractions.Scraping.IScraping
    {
        /// <summary>
        /// This is the only member declared here, and it takes no arguments.
        /// </summary>
        Task Ping();
    }
}
