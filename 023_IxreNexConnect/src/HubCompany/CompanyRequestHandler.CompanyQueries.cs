/*
 * Company, FIEL, ADD list and scrapp-request reads for the request handler, each delegating to the
 * shared _storageQueryFacade and returning lists for the caller. Most list methods turn a null
 * facade result into an empty list. The two log methods in the last region have empty bodies, so
 * calling them does nothing.
 */
using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Infrastructure;
using System.Net.Http;
using IxreNex.Logger;
using IxreNex.Models;
using IxreNex.Common;
using Newtonsoft.Json;
using IxreNex.ADD.Client;
using IxreNex.Connect.Services;
using System.Linq;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        [Obsolete("Métodos con campos ADD están obsoletos. Usa GetCompaniesAsyncNew.")]
        public async Task<List<CompaniesData>> GetCompaniesAsync()
        {
            var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            // A null result from the facade becomes an empty list, so callers can enumerate
            // without a null check.
            return companies?.ToList() ?? new List<CompaniesData>();
        }

        // Return companies from SQL Server
        public async Task<List<IxreNex.Models.Storage.Data.CompaniesData>> GetCompaniesAsyncNew()
        {
            // Any exception from the facade is caught and returned as an empty list, so a failed
            // query looks the same to the caller as having no companies.
            try
            {
                var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
                return companies?.ToList() ?? new List<IxreNex.Models.Storage.Data.CompaniesData>();
            }
            catch
            {
                return new List<IxreNex.Models.Storage.Data.CompaniesData>();
            }
        }

        public async Task<IxreNex.Models.Storage.Data.CompaniesAndFielData> GetCompanyAndFIEL(Guid companyGuid)
        {
            // The company lookup finishes before the FIEL lookup starts, because each call is
            // awaited in turn; the result carries both values under one object.
            var _return = new IxreNex.Models.Storage.Data.CompaniesAndFielData();
            _return.companiesData = await GetCompany(companyGuid);
            _return.fielRow = await GetFiel(companyGuid);
            return _return;
        }

        [Obsolete("Use _storageQueryFacade.ObtenerEmpresaPorGuidAsync().DSLID or companies.DSLID instead")]
        public async Task<Guid?> GetGuidLastDownload(Guid companyGuid)
        {
            var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
            // Null is returned either when no company matches the GUID or when the matched company
            // has no DSLID.
            return company?.DSLID;
        }

        public async Task<List<string>> GetAllCompaniesWithFIEL()
        {
            var todosEmpresas = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            // Only companies whose TieneFIEL flag is true are kept, and each GUID is returned in
            // its default ToString form, 36 characters with hyphens.
            return todosEmpresas.Where(x => x.TieneFIEL).Select(x => x.CompanyGuid.ToString()).ToList();
        }

        public async Task<List<IxreNex.Models.Storage.Data.ADDList>> GetADDListAll()
        {
            var _return = await _storageQueryFacade.ObtenerTodasADDListItemAsync();
            return _return?.ToList() ?? new List<IxreNex.Models.Storage.Data.ADDList>();
        }

        public async Task<List<IxreNex.Models.Storage.Data.FielRow>> GetFIELAll()
        {
            var _return = await _storageQueryFacade.ObtenerTodasLasFielsAsync();
            return _return?.ToList() ?? new List<IxreNex.Models.Storage.Data.FielRow>();
        }

        public async Task<List<IxreNex.Models.Storage.Data.DownloadScrappRequest>> GetADDScrappRequestAll()
        {
            var _return = await _storageQueryFacade.ObtenerTodasScrappRequestAsync();
            return _return.ToList();
        }

        #region ======= Guardado en Logs ==========

        /// <summary>
        /// The body is empty, so this call writes nothing.
        /// </summary>
        [Obsolete("Use _storageQueryFacade.RegistrarLogAsync")]
        public void SaveLogsToAddenda()
        {
        }

        [Obsolete("Use nueva función de depuración si se requiere")]
        public void DeleteLogsAddenda(int logAddendaId)
        {
        }
        #endregion
        
    }
}
