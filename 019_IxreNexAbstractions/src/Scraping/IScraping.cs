/*
 * Declares storage of DownloadScrappRequest rows: read all of them, read today's row for a company
 * GUID and RFC, and save, update or delete one row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Abstractions.Scraping
{
    public interface IScraping
    {
        Task<List<DownloadScrappRequest>> GetAllScrappingRequest();
        Task<DownloadScrappRequest> GetScrappTodayData(System.Guid companyGuid, string rfc);

        Task SaveScrappRequest(DownloadScrappRequest scrappRequest);
        Task UpdateScrappRequest(DownloadScrappRequest scrappRequest);
        Task DeleteScrappRequest(DownloadScrappRequest scrappRequest);
    }
}
