/*
 * Forwards FIEL, scrape-request, company and list-item operations to the storage facades and to
 * FielValidator, mostly without logic of its own. GetSatStatusFielOnline fetches status details
 * and then persists the company's FIEL status only when it differs from the stored one.
 * GetAllCompaniesReadyForScrapp flags every FIEL that belongs to a known company as asked to
 * convert, saves each one, and returns those company GUIDs.
 */
using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.DataStorage;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using SyvaTec.Common;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        public async Task SaveNewADDListItem(ADDList addItem)
        {
            await _storageFacade.GuardarADDListItemAsync(addItem);
        }

        public async Task<DownloadScrappRequest> GetLastScrappRequest(Guid companyGuid)
        {
            return await _storageQueryFacade.ObtenerUltimoScrappRequestAsync(companyGuid);
        }

        public async Task<FielRow> GetLastFiel(Guid companyGuid)
        {
            return await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);
        }

        public async Task<bool> CheckCertificateValidity(string certData)
        {
            return await FielValidator.IsCertificateValid(certData);
        }

        public async Task<FielStatus> GetStatusFiel(Guid CompanyGuid)
        {
            return await FielValidator.GetStatusFielAsync(_storageQueryFacade, _impersonator, CompanyGuid);
        }

        public async Task<string> GetStatusFielHtml(Guid CompanyGuid, string rfc)
        {
            return await FielValidator.GetStatusFielSpanHtml(_storageQueryFacade, _impersonator, CompanyGuid, rfc);
        }
        public async Task<FielStatusDetails> GetSatStatusFielOnline(Guid CompanyGuid, string rfc)
        {
            FielStatusDetails fielStatus = await FielValidator.GetStatusFielDetails(_storageQueryFacade, _impersonator, CompanyGuid, rfc);
            var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(CompanyGuid);
            // A null stored status becomes an empty string, so any non-empty new status counts as
            // a change and is written.
            string ultimoEstatusFiel = company.UltimoEstatusFiel?.ToString().Trim().ToUpper() ?? string.Empty;
            // Both sides are trimmed and upper-cased, so "Vigente " and "VIGENTE" match and cause
            // no write.
            if (fielStatus.spanHtml.ToString().Trim().ToUpper() != ultimoEstatusFiel)
                await _storageFacade.ActualizarEstatusFielEmpresaAsync(company.CompanyGuid, fielStatus.spanHtml);
            return fielStatus;
        }

        public async Task<List<Guid>> GetAllCompaniesReadyForScrapp()
        {
            var fiels = await GetAllFiels();
            // The set lets the filter below check membership quickly; with FIELs for A, B and C
            // and companies A and C, only A and C are kept.
            var companyGuid = new HashSet<Guid>((await GetAllCompanies()).Select(c => c.CompanyGuid));
            var fielsToConvert = fiels.Where(f => companyGuid.Contains(f.CompanyGuid)).ToList();
            if (fielsToConvert.Any())
            {
                foreach (var f in fielsToConvert)
                {
                    f.AskedToConvert = 1;
                    // FIELs are saved one at a time, so a failure partway leaves the earlier ones
                    // already flagged.
                    await UpdateFiel(f);
                }
                return fielsToConvert.Select(f => f.CompanyGuid).ToList();
            }
            // When nothing matches, the result is null rather than an empty list, so callers must
            // check for null.
            return null;
        }

        private async Task InvokeClientSafelyAsync<T>(Action<string, T> action, string connectionId, T payload, string operationName)
        {
            try
            {
                // The action runs synchronously; any exception is passed to ExceptionManager with
                // the operation name and connection id and is not rethrown.
                action(connectionId, payload);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "DownloadNotificationService - " + operationName + " para cliente " + connectionId + ": " + ex.Message, "");
            }
        }

        public async Task SaveNewFielToCompany(CompaniesData company)
        {
            await _storageFacade.GuardarEmpresaAsync(company);
        }
    }
}
