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
    }
}
