/*
 * Declares storage and status checks for a company's FIEL rows: create, read, update and delete by
 * FielRow or company GUID, and a check on raw certificate data. It also declares a FielStatus
 * lookup whose result the error-list and extra-information members take as input.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Abstractions.Fiel
{
    public interface IFiel
    {
        Task<FielRow> GetFiel(System.Guid companyGuid);

        Task<List<FielRow>> GetAllFiels();

        Task SaveFiel(FielRow fiel);

        Task UpdateFiel(FielRow fiel);

        Task DeleteFiel(FielRow fiel);

        /// <summary>
        /// Overload of DeleteFiel that needs only the company GUID rather than a loaded FielRow.
        /// </summary>
        Task DeleteFiel(System.Guid companyGuid);

        Task<bool> IsCertificateValid(string certData);

        Task<FielStatus> GetStatusFielAsync(System.Guid CompanyGuid);

        Task<bool> IsFielStatusInErrorList(FielStatus status);

        Task<string> GetAdditionalInformationFielAsync(FielStatus status, System.Guid CompanyGuid, string rfc, bool onlySpecificDays = false);

        Task<string> GetStatusFielSpanHtml(System.Guid CompanyGuid, string rfc);

        /// <summary>
        /// Busca todos los RFC que tienen FIEL pero aún el Campo de Capicom=8
        /// </summary>
        Task<List<System.Guid>> GetUnconvertedFielRFCs();
        Task<FielStatusDetails> GetStatusFielDetails(System.Guid CompanyGuid, string rfc);
    }
}
