/*
 * Changes a company's stored flags and stops that company's running download and scraping jobs.
 * Enable, disable and favorite changes set a flag on the caller's CompaniesData object and then
 * save the whole object through the storage facade. Enable and disable also reset schema
 * validation for the company's GUID. The status query reads every company and fills in defaults
 * for any missing fields. The stop methods scan the shared download and scraping dictionaries,
 * match entries by company GUID and by Prioridad, and call Stop or StopProcess on each match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Common;
using IxreNex.DataStorage.Application;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Servicio encargado de administrar las operaciones de las empresas.
    /// </summary>
    internal partial class CompanyManagerService : ICompanyManager
    {
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        /// <summary>
        /// Shared registry of running download services, read here to find the jobs of one company.
        /// </summary>
        private readonly DownloadServiceDictionary _downloadServiceDictionary;
        /// <summary>
        /// Shared registry of running scraping services, scanned the same way as the download
        /// registry.
        /// </summary>
        private readonly ScrapingDictionary _scrapingDictionary;

        /// <summary>
        /// Every dependency is required, so a null argument throws ArgumentNullException at
        /// construction instead of failing later in a method.
        /// </summary>
        public CompanyManagerService(IStorageFacade storageFacade, IStorageQueryFacade storageQueryFacade, DownloadServiceDictionary downloadServiceDictionary, ScrapingDictionary scrapingDictionary)
        {
            _storageFacade = storageFacade ?? throw new ArgumentNullException(nameof(storageFacade));
            _storageQueryFacade = storageQueryFacade ?? throw new ArgumentNullException(nameof(storageQueryFacade));
            _downloadServiceDictionary = downloadServiceDictionary ?? throw new ArgumentNullException(nameof(downloadServiceDictionary));
            _scrapingDictionary = scrapingDictionary ?? throw new ArgumentNullException(nameof(scrapingDictionary));
        }

        public async Task DisableCompany(CompaniesData company)
        {
            try
            {
                // The flag is changed on the caller's object before the save, so the caller sees
                // EsActiva as false even if the save then throws.
                company.EsActiva = false;
                await _storageFacade.ActualizarEmpresaAsync(company).ConfigureAwait(false);

                // Runs only after the update succeeds, so a failed save leaves schema validation
                // untouched.
                await _storageFacade.ResetSchemaValidationAsync(company.CompanyGuid).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task EnableCompany(CompaniesData company)
        {
            company.EsActiva = true;
            await _storageFacade.ActualizarEmpresaAsync(company).ConfigureAwait(false);
            // Uses the same sequence as disabling: persist the flag first, then reset schema
            // validation for the GUID.
            await _storageFacade.ResetSchemaValidationAsync(company.CompanyGuid).ConfigureAwait(false);
        }

        public async Task MakeFavorite(CompaniesData company)
        {
            company.EsFavorita = true;
            await _storageFacade.ActualizarEmpresaAsync(company).ConfigureAwait(false);
        }

        public async Task UnmakeFavorite(CompaniesData company)
        {
            company.EsFavorita = false;
            await _storageFacade.ActualizarEmpresaAsync(company).ConfigureAwait(false);
        }
        /// <summary>
        /// Builds one status per stored company, with no filtering. For example, a company with no
        /// status message, no download GUID and no date yields "Sin solicitudes", Guid.Empty, and
        /// DateTime.MinValue for both date fields.
        /// </summary>
        public async Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
        {
            var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync().ConfigureAwait(false);

            var companyRequests = companies
                .Select(company => new CompanyDownloadRequestStatus
                {
                    CompanyGuid = company.CompanyGuid,
                    lastRequestOnProcess = company.UltimoMensajeEstatus ?? "Sin solicitudes",
                    DownloadGuid = company.UltimoDownloadGuid ?? Guid.Empty,
                    lastRequestDate = company.FechaUltimaDescarga ?? DateTime.MinValue,
                    requestDate = company.FechaUltimaDescarga ?? DateTime.MinValue
                })
                .ToList();

            return companyRequests;
        }


        internal void StopAllCompanyServices(Guid companyGuid)
        {
            // ToList takes a fixed copy of the values, so the loop enumerates that copy rather
            // than the live collection while services are stopped.
            foreach (var serviceDictionary in _downloadServiceDictionary.Values.ToList())
            {
                if (serviceDictionary.downloadRequest.GuidCompany == companyGuid)
                {
                    // This method has no per-entry try/catch, so an exception from one Stop call
                    // ends the method and later entries stay running.
                    serviceDictionary.Stop();
                }
            }

            foreach (var serviceDicitionary in _scrapingDictionary.Values.ToList())
            {
                if (serviceDicitionary.downloadRequest.GuidCompany == companyGuid)
                {
                    serviceDicitionary.StopProcess();
                }
            }
        }

        // Método para detener todos los servicios de descarga y scraping que no sean urgentes
        internal void StopAllButUrgentServices(Guid companyGuid)
        {
            // Detener los procesos en la cola de descarga
            foreach (var serviceDictionary in _downloadServiceDictionary.Values.ToList())
            {
                try
                {
                    // Priority 0 entries are skipped and every other priority for the company is
                    // stopped. For example, jobs with priorities 0, 1 and 3 leave only the 0 job
                    // running.
                    if (serviceDictionary.downloadRequest.GuidCompany == companyGuid && serviceDictionary.downloadRequest.Prioridad != 0)
                    {
                        serviceDictionary.Stop();
                    }
                }
                catch (Exception ex)
                {
                    // The exception is handled per entry, so one failing service does not keep the
                    // rest of the loop from running.
                    ExceptionManager.ManageException(ex, "StopAllButUrgentServices-DownloadServiceDictionary");
                }
            }

            foreach (var serviceDictionary in _scrapingDictionary.Values.ToList())
            {
                try
                {
                    if (serviceDictionary.downloadRequest.GuidCompany == companyGuid && serviceDictionary.downloadRequest.Prioridad != 0)
                    {
                        serviceDictionary.StopProcess();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "StopAllButUrgentServices-ScrapingDictionary");
                }
            }
        }

        // Método para detener servicios de baja prioridad
        internal void StopLowPriorityServices(Guid companyGuid)
        {
            // Detener los servicios de baja prioridad en la cola de descarga
            foreach (var serviceDictionary in _downloadServiceDictionary.Values.ToList())
            {
                try
                {
                    // In the download queue, priority 0 and priority 3 jobs are kept for this
                    // company.
                    if (serviceDictionary.downloadRequest.GuidCompany == companyGuid && serviceDictionary.downloadRequest.Prioridad != 3 && serviceDictionary.downloadRequest.Prioridad != 0)
                    {
                        serviceDictionary.Stop();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "StopLowPriorityServices-DownloadServiceDictionary");
                }
            }

            // Detener los servicios de baja prioridad en la cola de scraping
            foreach (var serviceDictionary in _scrapingDictionary.Values.ToList())
            {
                try
                {
                    // In the scraping registry only priority 0 is kept. A priority 3 scraping job
                    // is stopped here, while a priority 3 download job survives the loop above.
                    if (serviceDictionary.downloadRequest.Prioridad != 0 && serviceDictionary.downloadRequest.GuidCompany == companyGuid)
                    {
                        serviceDictionary.StopProcess();
                    }
                }
                catch (Exception ex)
                {
                    // Each failure is logged with a tag that names this method and registry, and
                    // the loop then moves on to the next entry.
                    ExceptionManager.ManageException(ex, "StopLowPriorityServices-ScrapingDictionary");
                }
            }
        }

    }
}
