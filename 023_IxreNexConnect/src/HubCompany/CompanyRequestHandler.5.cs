using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Infrastructure;
using System.Net.Http;
using IxreNex.Logger;
using IxreNex.Models;
using mod = IxreNex.Models.Addenda;
using modCompanies = IxreNex.Models.Companies;
using SyvaTec.Common.Entities;
using IxreNex.Common;
using IxreNex.Models.Fiel;
using Newtonsoft.Json;
using IxreNex.ADD.Client;
using IxreNex.Connect.Services;
using System.Linq;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Connect.ProcesadorDescargaMasiva;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        [Obsolete("Métodos con campos ADD están obsoletos. Usa GetCompaniesAsyncNew.")]
        public async Task<List<CompaniesData>> GetCompaniesAsync()
        {
            var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            return companies?.ToList() ?? new List<CompaniesData>();
        }

        [Obsolete("Use EmpresasController.GetCompaniesWithStatus instead.")]
        public async Task<string> GetCompaniesWithStatusAsync()
        {
            // cache 5 segundos para reducir timeouts en BD compartida
            if (_companiesWithStatusCache != null &&
                (DateTime.UtcNow - _companiesWithStatusCacheTime).TotalSeconds < 5)
            {
                // Repeated calls within five seconds of the last success return the same JSON
                // string, so status changes can show up to five seconds late.
                return _companiesWithStatusCache;
            }

            try
            {
                // A null result here throws a NullReferenceException in ToDictionary; unlike the
                // list methods there is no null fallback. Two companies with the same CompanyGuid
                // also make ToDictionary throw an ArgumentException, so nothing is cached.
                var avalaibleCompanies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            
                // Create Dictionary with Request statuses by companyGUID
                var statusCompanies = avalaibleCompanies.ToDictionary(e => e.CompanyGuid,
                e => new IxreNex.Models.Connect.CompanyDownloadRequestStatus()
                {
                    CompanyGuid = e.CompanyGuid,
                    lastRequestOnProcess = e.UltimoMensajeEstatus ?? "Sin solicitudes",
                    DownloadGuid = e.UltimoDownloadGuid ?? Guid.Empty,
                    lastRequestDate = e.FechaUltimaDescarga ?? DateTime.MinValue,
                    requestDate = e.FechaUltimaDescarga ?? DateTime.MinValue
                });

                // Fails with a KeyNotFoundException only if a CompanyGuid is missing from the
                // dictionary, which cannot happen because both come from the same list. Ordering
                // puts favorites first, then sorts by RFC and by name.
                string JsonSalida = JsonConvert.SerializeObject(avalaibleCompanies.Select(x => new
                {
                    Id = x.Id,
                    CompanyGuid = x.CompanyGuid,
                    TieneFIEL = x.TieneFIEL,
                    RFC = x.RFC,
                    Nombre = x.Nombre,
                    DSLID = x.DSLID,
                    Alias = x.Alias,
                    UltimoMensajeEstatus = x.UltimoMensajeEstatus,
                    UltimoDownloadGuid = statusCompanies[x.CompanyGuid].DownloadGuid.ToString(),
                    EsPersonaFisica = x.EsPersonaFisica,
                    RfcFiel = "",
                    Favorite = x.Favorite
                }).OrderByDescending(x => x.Favorite).ThenBy(x => x.RFC).ThenBy(x => x.Nombre).ToList(), Formatting.Indented);

                // Actualiza cache después de éxito
                lock (_cacheLock)
                {
                    // Only a successful build is cached. The check above reads these fields
                    // without taking the lock, so two concurrent calls inside the window can both
                    // reach the database.
                    _companiesWithStatusCache = JsonSalida;
                    _companiesWithStatusCacheTime = DateTime.UtcNow;
                }

                return JsonSalida;
            }
            catch
            {
                throw;
            }
        }

        // Return companies from SQL Server
        public async Task<List<IxreNex.Models.Storage.Data.CompaniesData>> GetCompaniesAsyncNew()
        {
            try
            {
                // Any failure, including a database timeout, is returned as an empty list. Callers
                // cannot tell an error from having no companies.
                var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
                return companies?.ToList() ?? new List<IxreNex.Models.Storage.Data.CompaniesData>();
            }
            catch
            {
                return new List<IxreNex.Models.Storage.Data.CompaniesData>();
            }
        }

        public async Task<IxreNex.Models.Storage.Data.CompaniesData> GetCompany(Guid companyGuid)
        {
            return await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
        }

        public async Task<IxreNex.Models.Storage.Data.FielRow> GetFiel(Guid companyGuid)
        {
            return await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);
        }

        /// <summary>
        /// Makes two separate queries one after the other. Either part can come back null on its
        /// own when the company or its certificate does not exist.
        /// </summary>
        public async Task<IxreNex.Models.Storage.Data.CompaniesAndFielData> GetCompanyAndFIEL(Guid companyGuid)
        {
            var _return = new IxreNex.Models.Storage.Data.CompaniesAndFielData();
            _return.companiesData = await GetCompany(companyGuid);
            _return.fielRow = await GetFiel(companyGuid);
            return _return;
        }

        [Obsolete("Use _storageQueryFacade.ObtenerEmpresaPorGuidAsync().DSLID or companies.DSLID instead")]
        public async Task<Guid?> GetGuidLastDownload(Guid companyGuid)
        {
            var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
            // Returns null both when the company does not exist and when DSLID has no value.
            return company?.DSLID;
        }

        public async Task<List<string>> GetAllCompaniesWithFIEL()
        {
            var todosEmpresas = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            // Throws if the storage call returns null, because there is no empty-list fallback
            // here. The GUIDs are returned as strings in their default "D" format.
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
            // Has no null fallback, unlike GetADDListAll and GetFIELAll. A null result throws a
            // NullReferenceException here.
            return _return.ToList();
        }

        #region ======= Guardado en Logs ==========

        /// <summary>
        /// Has no body; calling it does nothing.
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
