/*
 * Builds the JSON for the company cards view by combining every stored company with the
 * orchestrator's overall download request status, and wraps several storage facade lookups.
 * Companies are read once, a FIEL status HTML snippet is worked out for each and keyed by company
 * GUID, and an inner join with the request status adds the message step to each card. Cards are
 * ordered by Favorite descending, then by RFC and name. Some list helpers return an empty list
 * when the facade yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SyvaTec.Common;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect
{
    public partial class CompanyRequestHandler
    {
        public async Task<string> LoadCompaniesCardsInformation()
        {
            try
            {
                var swOverall = Stopwatch.StartNew();

                var companiesDataStorage = await _storageQueryFacade.ObtenerTodasEmpresasAsync();

                var downloadRequests = await _orchestrator.GetOverallRequestStatus();

                var fiels = companiesDataStorage
                .Where(c => c.TieneMat == true && c.TieneCSD == false)
                .Select(c =>
                {
                    return new
                    {
                        RFC = c.RFC,
                        CompanyGuid = c.CompanyGuid
                    };
                })
                .ToList();

                // Picks one status per company: FIEL present but no stored status gives the
                // NotFound warning span, any stored status is used as it is, and otherwise the New
                // text is shown in a red span.
                var companyFielStatus = companiesDataStorage.Select(c =>
                {
                    string status = string.Empty;
                    if (c.TieneFIEL && string.IsNullOrWhiteSpace(c.UltimoEstatusFiel))
                    {
                        status = "<span class=\"" + FielValidator.GetStatusFielColor(FielStatus.NotFound) +
                                "\"><i class=\"fas fa-exclamation-triangle\" data-bs-toggle=\"tooltip\" title=\"Los certificados no se encuentran en la ubicación referenciada.\"></i> " +
                                FielValidator.GetStatusFielText(FielStatus.NotFound) +
                                "</span>";
                    }
                    else if (!string.IsNullOrWhiteSpace(c.UltimoEstatusFiel))
                    {
                        status = c.UltimoEstatusFiel;
                    }
                    else
                    {
                        status = "<span class=\"EstatusRed\">" + FielValidator.GetStatusFielText(FielStatus.New) + "</span>";
                    }

                    return new
                    {
                        RFC = c.RFC,
                        CompanyGuid = c.CompanyGuid,
                        Status = status
                    };
                })
                .ToList();

                // ToDictionary throws on a repeated CompanyGuid, so each company must have a
                // unique GUID for this load to succeed.
                var fielStatus = companyFielStatus.
                ToDictionary(x => x.CompanyGuid, x => x.Status);

                // An inner join, so a company with no matching request status gets no card, and
                // one with several matches gets one card per match. The fielStatus lookup cannot
                // miss, since its keys come from the same company list.
                var dataList = companiesDataStorage.Join(downloadRequests,
                a => a.CompanyGuid,
                b => b.CompanyGuid,
                (a, b) => new
                {
                    number = a.Number,
                    CompanyGuid = a.CompanyGuid,
                    TieneMat = a.TieneMat,
                    Nombre = a.NombreORazonSocial,
                    RFC = a.RFC,
                    DSLID = a.DSLID,

                    FielStatus = fielStatus[a.CompanyGuid].Contains("<span") ? fielStatus[a.CompanyGuid] : "<div><a class='btn btn-connect-primary' href='/Fiel/Update/" +
                     a.CompanyGuid + "'>" +
                    "<i class='fas fa-exclamation-triangle'></i><span class='mx-1'>Registrar</span></a></div>",
                    CarteraVencida = String.Format("{0:n0}", a.CarteraVencida),
                    CarteraVigente = String.Format("{0:n0}", a.CarteraVigente),

                    Favorite = a.Favorite,

                    MessageCode = b.MessageStep,

                    TieneCSD = a.TieneCSD
                }).ToList()
                .OrderByDescending(x => x.Favorite)
                .ThenBy(x => x.RFC).ThenBy(x => x.Nombre)
                .ToList();

                // Property names in the JSON follow the anonymous type, so number stays lowercase.
                return JsonConvert.SerializeObject(dataList, Formatting.Indented);
            }
            catch
            {
                throw;
            }
        }

        #region Private Methods

        #region Database Queries       

        private async Task<List<FielRow>> GetTodasFiels()
        {
            // A null result from the facade becomes an empty list rather than null.
            var result = (await _storageQueryFacade.ObtenerTodasLasFielsAsync())?.ToList();
            return result ?? new List<FielRow>();
        }

        /// <summary>
        /// The company and its FIEL are fetched one after the other, and either field can hold
        /// whatever the facade returns for a GUID with no match.
        /// </summary>
        private async Task<CompaniesAndFielData> GetCompanyAndFielAsync(Guid companyGuid)
        {
            var responseData = new CompaniesAndFielData();
            responseData.companiesData = await GetCompany(companyGuid);
            responseData.fielRow = await GetFiel(companyGuid);

            return responseData;
        }

        private async Task<CompaniesData> GetCompany(Guid companyGuid) => await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);

        private async Task<FielRow> GetFiel(Guid companyGuid) => await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);

        private async Task<List<DownloadScrappRequest>> GetAllScrappRequestAsync()
        {
            var result = (await _storageQueryFacade.ObtenerTodasScrappRequestAsync()).ToList();
            return result;
        }

        private async Task<List<ADDList>> GetAllADDListItemsAsync()
        {
            var result = (await _storageQueryFacade.ObtenerTodasADDListItemAsync())?.ToList();
            return result ?? new List<ADDList>();
        }

        private async Task<Guid?> GetDSLIDByCompanyGuidAsync(Guid companyGuid) => (await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid)).DSLID;

        #endregion Database Queries


        #endregion Private Methods
    }
}
