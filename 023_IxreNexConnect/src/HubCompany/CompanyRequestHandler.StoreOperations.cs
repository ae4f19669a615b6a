using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
    /// <summary>
    /// The members of CompanyRequestHandler that the hub calls from the .2 version (kept out of the
    /// build: it works on a LINQ-to-SQL data context and remote services that no file declares),
    /// on the store; and the result text of a company that could not be created.
    /// </summary>
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// Records a scrapper request: a new one is saved, a known one updated.
        /// </summary>
        public async Task UpdateScrappRequest(DownloadScrappRequest scrappRequest)
        {
            if (scrappRequest.Id == 0)
                await _storageFacade.GuardarScrappRequestAsync(scrappRequest);
            else
                await _storageFacade.ActualizarScrappRequestAsync(scrappRequest);
        }

        public Task DeleteScrappRequest(DownloadScrappRequest scrappRequest) => _storageFacade.EliminarScrappRequestAsync(scrappRequest.Id);

        public async Task<List<ADDList>> GetBlackList() => (await _storageQueryFacade.ObtenerTodasADDListItemAsync()).ToList();

        public Task SaveBlackList(ADDList addItem) => _storageFacade.GuardarADDListItemAsync(addItem);

        /// <summary>
        /// Saves the FIEL of its company, or updates it when the company has one.
        /// </summary>
        public async Task UpsertFielCertificate(FielRow Fiel)
        {
            if (Fiel == null)
                return;
            // The store answers an empty row, not null, for a company without a FIEL.
            if ((await _companyManager.GetFielAsync(Fiel.CompanyGuid))?.CompanyGuid == Fiel.CompanyGuid)
                await _companyManager.UpdateFielAsync(Fiel);
            else
                await _companyManager.SaveFielAsync(Fiel);
        }

        /// <summary>
        /// The text CreateCompany answers when the creation failed: the company list is
        /// refreshed and the client told which company was not created.
        /// </summary>
        private string UpdateSchemaFiel(CompaniesData company, bool isSuccess)
        {
            InvalidateCompaniesCache();
            return isSuccess ? company.CompanyGuid.ToString() : $"No se pudo crear la empresa {company?.RFC}.";
        }
    }
}
