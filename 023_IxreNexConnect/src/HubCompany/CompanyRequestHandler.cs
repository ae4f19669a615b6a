/*
 * Handles company, FIEL-status, schema-update and scraping-request operations for the SignalR
 * company hub. Many public methods pass straight through to the injected company manager. Several
 * of the others combine the storage facades, a schema-version source and SatFiel, and log failures
 * and return a fallback value instead of throwing. The schema methods work per company: they check
 * whether a schema download is already running, compare the stored CFDI and retenciones schema
 * versions with the latest ones, request downloads, and push progress codes to clients through the
 * shared _ResultadoProceso object. A static five-second cache, shared by every instance, backs the
 * companies-with-status query.
 */
using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using SyvaTec.Common;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        // Tracking de procesos FIEL activos por empresa
        private static readonly ConcurrentDictionary<Guid, byte> _activeCompanyProcesses = new ConcurrentDictionary<Guid, byte>();

        /// <summary>
        /// Injected collaborators are stored once by the constructor and never reassigned.
        /// _queryService may be null; the schema methods then fall back to the ADD client built
        /// from _ADDService.SaciUri.
        /// </summary>
        private readonly IADDManager _ADDService;
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        private readonly IxreNex.Models.Storage.IImpersonationService _impersonator;
        private readonly ICompanyManager _companyManager;
        private readonly IDownloadQueryService _queryService;

        /// <summary>
        /// Static, so one client is shared by all handler instances. Each construction with a
        /// non-null ADD manager replaces it, and the most recently built handler's SaciUri wins.
        /// </summary>
        private static IStorageRestServiceOperations _restServiceClient;

        /// <summary>
        /// Respuesta para el resultado del proceso de la empresa.
        /// </summary>
        public storageRestServices.ErrorResponse _ResultadoProceso;

        /// <summary>
        /// Cache thread-safe para GetAllCompaniesWithStatus.
        /// Se invalida cuando se crea/modifica/elimina una empresa.
        /// </summary>
        private static volatile string _companiesWithStatusCache;
        /// <summary>
        /// Written only inside _cacheLock but read without it in GetAllCompaniesWithStatus,
        /// together with the volatile cached string.
        /// </summary>
        private static DateTime _companiesWithStatusCacheTime;
        private static readonly object _cacheLock = new object();
        /// <summary>
        /// Freshness window for the cached companies-with-status string. An entry stored at t=0 is
        /// served until just before t=5s.
        /// </summary>
        private const int CacheExpirationSeconds = 5;

        /// <summary>
        /// Invalida el cache de empresas con status.
        /// Debe llamarse cuando se crean, modifican o eliminan empresas.
        /// </summary>
        internal static void InvalidateCompaniesCache()
        {
            // Clearing only the string is enough. GetAllCompaniesWithStatus requires a non-null
            // cache before it looks at the timestamp, so the next call fetches from the manager.
            _companiesWithStatusCache = null;
        }

        public CompanyRequestHandler(ICompanyManager companyManager, IDownloadQueryService queryService, IStorageFacade StorageFacade, IStorageQueryFacade StorageQueryFacade, IADDManager ADDService, IxreNex.Models.Storage.IImpersonationService Impersonator)
        {
            _companyManager = companyManager;
            _queryService = queryService;
            _storageFacade = StorageFacade;
            _storageQueryFacade = StorageQueryFacade;
            _ADDService = ADDService;
            _impersonator = Impersonator;

            // Without an ADD manager the static client is left as it was, which may be a client
            // created by an earlier instance or null.
            if (ADDService != null)
            {
                _restServiceClient = new storageRestServices(String.Concat(ADDService.SaciUri, "/storageRestServices"));
            }
        }

        /// <summary>
        /// Helper para SignalR notifications con manejo de excepciones.
        /// Evita que errores en Clients.Client() causen 500 y pérdida de notificación.
        /// </summary>
        private async Task SafeNotifyClientAsync<T>(string connectionId, Action<string, T> action, T payload, string operationName)
        {
            // The action runs synchronously and the method contains no await, so the returned task
            // has already completed. Its only job is to keep a failing push from reaching the
            // caller.
            try
            {
                action(connectionId, payload);
            }
            catch (Exception ex)
            {
                try
                {
                    // Only the failure to notify is logged; the payload is not sent again. Any
                    // exception thrown by the logger is discarded as well.
                    OperationalServiceLogger.Error(
                        source: nameof(CompanyRequestHandler),
                        message: "[SignalR] Error notificando al cliente",
                        additionalData: new { Exception = ex.ToString(), Operation = operationName, ConnectionId = connectionId });
                }
                catch { /* Swallow logging errors */ }
            }
        }

        /// <summary>
        /// Checks one company's schemas and pushes a SchemaValidateProgress message with a code
        /// that says whether they are current, being downloaded now, or were just downloaded. The
        /// message goes to the connection id equal to the company GUID string, and the result
        /// object is shared and mutated along the way.
        /// </summary>
        public async Task ValidateAndUpdateSchemasAsync(CompaniesData _comp, IHubContext<ICompanyServicePush> _hubContext)
        {
            SchemaDataValidate schemaData = new SchemaDataValidate();
            schemaData.CompanyGuid = _comp.CompanyGuid;
            schemaData.Type = DownloadedFilesDocType.CfdiSchema;

            // A running CfdiSchema download short-circuits everything and goes to the "download in
            // process" branch at the bottom.
            if (!await _storageQueryFacade.HasDownloadedFilesInProgressAsync(schemaData))
            {
                // This code is sent only when both schema versions turn out to be current.
                // Otherwise it is overwritten before the notification.
                _ResultadoProceso.code = "WVCFD8A2SCHEMA";
                _ResultadoProceso.description = "form-alert-error-processversion";

                IxreNex.Models.Storage.Data.SchemaLastVersion lastSchemaVersions;
                if (_queryService != null)
                {
                    lastSchemaVersions = await _queryService.LookUpLastSchemaVersionAsync();
                }
                else
                {
                    // Fallback when no query service was injected. Single() throws unless exactly
                    // one "CFD" entry and exactly one "RET" entry come back, and that exception
                    // propagates to the caller because this method has no catch.
                    IxreNex.ADD.Client.AddDataOperations clientAddDataOperations = new IxreNex.ADD.Client.AddDataOperations(_ADDService.SaciUri);
                    IxreNex.ADD.Client.getSchemaLastVersion[] isSchemaLastVersionResponse = await clientAddDataOperations.listSchemaLastVersionAsync();

                    lastSchemaVersions = new IxreNex.Models.Storage.Data.SchemaLastVersion()
                    {
                        cfdi = (from item in isSchemaLastVersionResponse where item.type == "CFD" orderby item.schemaVersion select item).Single().schemaVersion,
                        retenciones = (from item in isSchemaLastVersionResponse where item.type == "RET" orderby item.schemaVersion select item).Single().schemaVersion,
                    };
                }

                bool isUpToDateCFDI = false;
                bool isUpToDateRetenciones = false;

                // Both checks run against the same latest-version pair. The four possible
                // combinations of results pick the branch and the download type below.
                isUpToDateCFDI = await _storageFacade.IsUpToDateSchemaCFDIVersion(_comp.CompanyGuid, lastSchemaVersions.cfdi);
                isUpToDateRetenciones = await _storageFacade.IsUpToDateSchemaReceptionVersion(_comp.CompanyGuid, lastSchemaVersions.retenciones);

                if (isUpToDateCFDI && isUpToDateRetenciones)
                {
                    await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                        (connId, payload) => _hubContext.Clients.Client(connId).SchemaValidateProgress(payload),
                        _ResultadoProceso, "SchemaValidateProgress");
                }
                else
                {
                    // Any stale schema leads to this code, whether or not a download is actually
                    // started below.
                    _ResultadoProceso.code = "WVCFD8W2DESCARGASCHEMA";
                    _ResultadoProceso.description = "form-alert-info-schemasdownload";

                    // Descargar schemas de forma sincrónica - esto evita problemas de 
                    // sincronización entre proceso background y detección del cliente
                    if (!await _storageQueryFacade.HasDownloadedFilesInProgressAsync(schemaData))
                    {
                        IxreNex.Models.FiscalDocumentType Type = IxreNex.Models.FiscalDocumentType.CfdiSchema;

                        // Only one of the three cases below can be reached here, because the
                        // both-current case was handled above. For example, CFDI current with
                        // retenciones stale selects ReceptionSchema, and both stale selects All.
                        if (isUpToDateCFDI && !isUpToDateRetenciones)
                        {
                            Type = IxreNex.Models.FiscalDocumentType.ReceptionSchema;
                        }
                        else if (!isUpToDateCFDI && isUpToDateRetenciones)
                        {
                            Type = IxreNex.Models.FiscalDocumentType.CfdiSchema;
                        }
                        else
                        {
                            Type = IxreNex.Models.FiscalDocumentType.All;
                        }

                        // Awaited, so the notification below is sent only after the schema
                        // download call has finished, and it uses the impersonator's credentials.
                        await _storageFacade.UpdateSchemaFiles(Type, _comp.CompanyGuid, _impersonator.Credentials);
                    }

                    await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                        (connId, payload) => _hubContext.Clients.Client(connId).SchemaValidateProgress(payload),
                        _ResultadoProceso, "SchemaValidateProgress");
                }
            }
            else
            {
                // Reached only when a CfdiSchema download was already in progress at the first
                // check.
                _ResultadoProceso.code = "WVCFD8A2DESCARGASCHEMA";
                _ResultadoProceso.description = "form-alert-info-schemasdownloadprocess";

                await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                    (connId, payload) => _hubContext.Clients.Client(connId).SchemaValidateProgress(payload),
                    _ResultadoProceso, "SchemaValidateProgress");
            }
        }

        /// <summary>
        /// Runs schema checks for a list of companies and pushes SchemaUpdateProgress codes as it
        /// goes. isUnique selects single-company behaviour: no per-company summary code, and the
        /// download type is chosen from the version flags. Every exception is logged and ends the
        /// method, after which clients receive no further message.
        /// </summary>
        public async Task ExecuteSchemaUpdateAsync(List<CompaniesData> companies, IHubContext<ICompanyServicePush> _hubContext, bool isUnique = false)
        {
            try
            {
                // The latest versions are fetched once and reused for every company in the list.
                // With the ADD fallback, Single() throws when there is not exactly one CFD or RET
                // entry, and the catch below ends the whole run.
                IxreNex.Models.Storage.Data.SchemaLastVersion lastSchemaVersions;
                if (_queryService != null)
                {
                    lastSchemaVersions = await _queryService.LookUpLastSchemaVersionAsync();
                }
                else
                {
                    IxreNex.ADD.Client.AddDataOperations clientAddDataOperations = new IxreNex.ADD.Client.AddDataOperations(_ADDService.SaciUri);
                    IxreNex.ADD.Client.getSchemaLastVersion[] isSchemaLastVersionResponse = await clientAddDataOperations.listSchemaLastVersionAsync();

                    lastSchemaVersions = new IxreNex.Models.Storage.Data.SchemaLastVersion()
                    {
                        cfdi = (from item in isSchemaLastVersionResponse where item.type == "CFD" orderby item.schemaVersion select item).Single().schemaVersion,
                        retenciones = (from item in isSchemaLastVersionResponse where item.type == "RET" orderby item.schemaVersion select item).Single().schemaVersion,
                    };
                }

                // needUpdate is sticky: once any company is stale it stays true for the rest of
                // the loop. The two flags are overwritten on every iteration, so after the loop
                // they describe only the last company.
                bool needUpdate = false;
                bool isUpToDateCFDI = false;
                bool isUpToDateRetenciones = false;

                foreach (CompaniesData _comp in companies)
                {
                    isUpToDateCFDI = await _storageFacade.IsUpToDateSchemaCFDIVersion(_comp.CompanyGuid, lastSchemaVersions.cfdi);
                    isUpToDateRetenciones = await _storageFacade.IsUpToDateSchemaReceptionVersion(_comp.CompanyGuid, lastSchemaVersions.retenciones);

                    if (!isUpToDateCFDI || !isUpToDateRetenciones)
                    {
                        // An up-to-date company that comes earlier in the list gets whatever code
                        // _ResultadoProceso already held, because the code is set only for stale
                        // companies.
                        _ResultadoProceso.code = "WVCFD8AC1Q9NS8D";
                        _ResultadoProceso.description = "modal-alert-processSchema";
                        needUpdate = true;
                    }

                    await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                        (connId, payload) => _hubContext.Clients.Client(connId).SchemaUpdateProgress(payload),
                        _ResultadoProceso, "SchemaUpdateProgress");

                    if (!isUnique)
                    {
                        // Reflects every company checked so far, not just this one. With companies
                        // [current, stale, current], the first receives the A2 code and the second
                        // and third receive A3.
                        _ResultadoProceso.code = needUpdate ? "WVCFD8A3Q9NS8D" : "WVCFD8A2Q9NS8D";

                        await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                            (connId, payload) => _hubContext.Clients.Client(connId).SchemaUpdateProgress(payload),
                            _ResultadoProceso, "SchemaUpdateProgress");
                    }
                }

                // Nothing is downloaded or announced when every company in the list is current.
                if (!needUpdate)
                {
                    return;
                }

                if (!isUnique && needUpdate)
                {
                    // In single-company mode the stale-schema code from the loop is kept and sent
                    // instead.
                    _ResultadoProceso.code = "WVCFD8PQ9NS8D";
                    _ResultadoProceso.description = "modal-alert-process";
                }

                foreach (CompaniesData _comp in companies)
                {
                    await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                        (connId, payload) => _hubContext.Clients.Client(connId).SchemaUpdateProgress(payload),
                        _ResultadoProceso, "SchemaUpdateProgress");
                }

                // Decided from the last company's flags only. With isUnique and a single company
                // this branch cannot run, because needUpdate being true means one of its flags is
                // false. With several companies it refreshes index catalogs only and skips schema
                // downloads.
                if (isUnique && isUpToDateCFDI && isUpToDateRetenciones)
                {
                    foreach (CompaniesData _comp in companies)
                    {
                        SchemaDataValidate schemaData = new SchemaDataValidate();
                        schemaData.CompanyGuid = _comp.CompanyGuid;
                        schemaData.Type = DownloadedFilesDocType.CfdiSchema;

                        if (!await _storageQueryFacade.HasDownloadedFilesInProgressAsync(schemaData))
                        {
                            _storageFacade.TryUpdatingIndicesCatalog(_comp.CompanyGuid);
                        }
                    }

                    return;
                }

                // Defaults to All for multi-company runs. In single-company mode the last
                // company's flags narrow it: CFDI current with retenciones stale gives
                // ReceptionSchema, the reverse gives CfdiSchema, and both stale keeps All.
                FiscalDocumentType Type = FiscalDocumentType.All;

                if (isUnique)
                {
                    if (isUpToDateCFDI && !isUpToDateRetenciones)
                    {
                        Type = FiscalDocumentType.ReceptionSchema;
                    }
                    else if (!isUpToDateCFDI && isUpToDateRetenciones)
                    {
                        Type = FiscalDocumentType.CfdiSchema;
                    }
                }

                foreach (CompaniesData _comp in companies)
                {
                    SchemaDataValidate schemaData = new SchemaDataValidate();
                    schemaData.CompanyGuid = _comp.CompanyGuid;
                    schemaData.Type = DownloadedFilesDocType.CfdiSchema;

                    // Companies with a CfdiSchema download already running are skipped, so nothing
                    // new is requested for them in this run.
                    if (!await _storageQueryFacade.HasDownloadedFilesInProgressAsync(schemaData))
                    {
                        _storageFacade.UpdateSchemaFiles(Type, _comp.CompanyGuid, _impersonator.Credentials);
                        _storageFacade.TryUpdatingIndicesCatalog(_comp.CompanyGuid);
                    }
                }

                // This code is sent last, and only to companies whose CfdiSchema download is no
                // longer reported as in progress when this final check runs.
                _ResultadoProceso.code = "WVCFD8PQ9NS8DE";
                _ResultadoProceso.description = "modal-alert-processError";

                foreach (CompaniesData _comp in companies)
                {
                    SchemaDataValidate schemaData = new SchemaDataValidate();
                    schemaData.CompanyGuid = _comp.CompanyGuid;
                    schemaData.Type = DownloadedFilesDocType.CfdiSchema;

                    if (!await _storageQueryFacade.HasDownloadedFilesInProgressAsync(schemaData))
                    {
                        await this.SafeNotifyClientAsync(_comp.CompanyGuid.ToString(),
                            (connId, payload) => _hubContext.Clients.Client(connId).SchemaUpdateProgress(payload),
                            _ResultadoProceso, "SchemaUpdateProgress");
                    }
                }
            }
            catch (System.Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: ExecuteSchemaUpdateAsync]", additionalData: new { Exception = e.ToString() });
            }
        }

        public async Task SelectCompany(SelectedCompany Company, ICompanyServicePush client)
        {
            await _companyManager.SelectCompanyAsync(Company, client);
        }

        /// <summary>
        /// Returns the manager's message on success or failure. An exception is not rethrown; the
        /// message then comes from UpdateSchemaFiel.
        /// </summary>
        public async Task<string> CreateCompany(CompaniesData company, FielRow fiel, bool isNewAdd)
        {
            bool isSuccess = false;

            string resultado = string.Empty;

            try
            {
                var resCompany = await _companyManager.CreateCompanyAsync(company, fiel, isNewAdd);
                isSuccess = resCompany.IsSuccess;
                resultado = resCompany.Message;
            }
            catch (Exception e)
            {
                // isSuccess is passed as it stood when the exception occurred, which is false if
                // CreateCompanyAsync itself threw.
                resultado = UpdateSchemaFiel(company, isSuccess);
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: CreateCompany]", additionalData: new { Exception = e.ToString() });
            }

            return resultado;
        }

        public async Task LinkCompanyToADD(CompaniesData company, Guid? addID)
        {
            await _companyManager.LinkCompanyToAddAsync(company, addID);
        }

        public async Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            return await _companyManager.CreateCompanyFromFielAsync(fiel, companyName, dslId);
        }

        public async Task CreateXMLCompany(Company addCompany, FielRow fiel)
        {
            await _companyManager.CreateXmlCompanyAsync(addCompany, fiel);
        }

        public async Task<bool> ToggleCompanyFavoriteStatus(Guid companyGuid)
        {
            return await _companyManager.ToggleCompanyFavoriteAsync(companyGuid);
        }

        public async Task<string> ToggleCompanyEnable(Guid guidCompany)
        {
            return await _companyManager.ToggleCompanyEnableAsync(guidCompany);
        }

        public async Task<ToggleCompanyDelete> ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            // The manager receives a callback that runs the schema validation against the hub's
            // static context for whatever company data it passes in.
            return await _companyManager.ToggleCompanyDeleteAsync(guidCompany, companyActionData, async cData =>
            {
                await ValidateAndUpdateSchemasAsync(cData, Hubs.CompanyHub.CompanyHubContext);
            });
        }

        public async Task<List<CompaniesData>> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "")
        {
            return await _companyManager.FindBlockedCompanyByDslIdAsync(dslid, rfc);
        }

        public async Task<CompaniesData> GetCompany(Guid companyGuid)
        {
            return await _companyManager.GetCompanyAsync(companyGuid);
        }

        public async Task<List<CompaniesData>> GetAllCompanies()
        {
            return await _companyManager.GetAllCompaniesAsync();
        }

        /// <summary>
        /// Serves a cached string younger than CacheExpirationSeconds. For example, a cache stored
        /// at t=0 is returned at t=4.9s, but at t=5.0s the check 5 &lt; 5 fails and the manager is
        /// queried again.
        /// </summary>
        public async Task<string> GetAllCompaniesWithStatus()
        {
            // Retorna del cache si aún es válido (menos de CacheExpirationSeconds)
            if (_companiesWithStatusCache != null &&
                (DateTime.UtcNow - _companiesWithStatusCacheTime).TotalSeconds < CacheExpirationSeconds)
            {
                return _companiesWithStatusCache;
            }

            // The manager is queried outside the lock. Callers that miss the cache at the same
            // time each run the query, and the last one to take the lock writes the cache.
            string result = await _companyManager.GetAllCompaniesWithStatusAsync();

            // Actualizar cache (thread-safe para múltiples conexiones)
            lock (_cacheLock)
            {
                // The string and its timestamp are written together under the lock, so a writer
                // never leaves a new value paired with another writer's time.
                _companiesWithStatusCache = result;
                _companiesWithStatusCacheTime = DateTime.UtcNow;
            }

            return result;
        }

        public async Task<List<string>> GetAllCompaniesGuid()
        {
            return await _companyManager.GetAllCompaniesGuidAsync();
        }

        public async Task<Guid?> GetCompanyDSLID(Guid companyGuid)
        {
            return await _companyManager.GetCompanyDSLIDAsync(companyGuid);
        }

        public async Task<bool> CompanyIsDeleted(Guid companyGuid)
        {
            return await _companyManager.CompanyIsDeletedAsync(companyGuid);
        }

        public async Task SaveCompany(CompaniesData company)
        {
            await _companyManager.SaveCompanyAsync(company);
        }

        public async Task UpdateCompany(CompaniesData company)
        {
            await _companyManager.UpdateCompanyAsync(company);
        }

        public async Task DeleteCompany(CompaniesData company)
        {
            await _companyManager.DeleteCompanyAsync(company);
        }

        public async Task<SelectedCompany> SelectCompanyByGuid(Guid guid)
        {
            return await _companyManager.SelectCompanyByGuidAsync(guid);
        }

        public async Task<SelectedCompany> SelectCompanyByDSLID(Guid dslid)
        {
            return await _companyManager.SelectCompanyByDslIdAsync(dslid);
        }

        public async Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid companyGuid)
        {
            return await _companyManager.SelectCompanyAndValidateAsync(companyGuid);
        }

        public async Task<bool> ValidateCompanyUniqueness(string rfc, string name)
        {
            return await _companyManager.ValidateCompanyUniquenessAsync(rfc, name);
        }

        public async Task<CompaniesAndFielData> GetCompanyAndFiel(Guid companyGuid, string rfc)
        {
            return await _companyManager.GetCompanyAndFielAsync(companyGuid, rfc);
        }

        public async Task<List<FielRow>> GetAllFiels()
        {
            return await _companyManager.GetAllFielsAsync();
        }

        public async Task<FielRow> GetFiel(Guid companyGuid)
        {
            return await _companyManager.GetFielAsync(companyGuid);
        }

        public async Task SaveFiel(FielRow fiel)
        {
            await _companyManager.SaveFielAsync(fiel);
        }

        public async Task UpdateFiel(FielRow fiel)
        {
            await _companyManager.UpdateFielAsync(fiel);
        }

        public async Task DeleteFiel(FielRow fiel)
        {
            await _companyManager.DeleteFielAsync(fiel);
        }

        public async Task DeleteFiel(Guid companyGuid)
        {
            await _companyManager.DeleteFielByGuidAsync(companyGuid);
        }

        public async Task<bool> IsCertificateValid(string certData)
        {
            return await _companyManager.IsCertificateValidAsync(certData);
        }

        public async Task<FielStatus> GetStatusFielAsync(Guid CompanyGuid)
        {
            try
            {
                // Disposing the impersonation scope only after GetStatus completes keeps the
                // status query inside the impersonated identity.
                using (_impersonator.Impersonate())
                {
                    optcambio.fiel.SatFiel SatFiel = new optcambio.fiel.SatFiel();

                    return await SatFiel.GetStatus(CompanyGuid);
                }
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetStatusFielAsync]", additionalData: new { Exception = e.ToString(), CompanyGuid });
                // Any failure, including failure to impersonate, is reported as NoUbicado, so
                // callers cannot tell an error apart from a FIEL that was not found.
                return FielStatus.NoUbicado;
            }
        }

        public Task<bool> IsFielStatusInErrorList(FielStatus status)
        {
            // Synchronous check wrapped in a completed task so it matches the asynchronous
            // signatures of the other members.
            return Task.FromResult(SyvaTec.Common.FielValidator.IsFielStatusInErrorList(status));
        }

        public async Task<string> GetAdditionalInformationFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays = false)
        {
            try
            {
                // Sin impersonation - usa la identidad del proceso que aloja optcambio
                optcambio.fiel.SatFiel SatFiel = new optcambio.fiel.SatFiel();

                string additionalInfo = await SatFiel.AdditionalInformation(status, CompanyGuid, rfc, onlySpecificDays);

                return additionalInfo;
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetAdditionalInformationFielAsync]", additionalData: new { Exception = e.ToString(), CompanyGuid, rfc });
                // On failure the status name itself is returned as the text to show.
                return status.ToString();
            }
        }

        /// <summary>
        /// Obtiene el status del FIEL y retorna HTML para mostrar en la UI.
        /// Encapsula toda la lógica de negocio para evitar dependencia directa de Business.
        /// </summary>
        /// <param name="CompanyGuid">GUID de la empresa</param>
        /// <param name="rfc">RFC de la empresa</param>
        /// <returns>HTML string para mostrar o string vacío si no hay alerta</returns>
        public async Task<string> GetStatusFielSpanHtml(Guid CompanyGuid, string rfc)
        {
            try
            {
                // Sin impersonation - usa la identidad del proceso que aloja optcambio
                optcambio.fiel.SatFiel SatFiel = new optcambio.fiel.SatFiel();

                return await SatFiel.GetStatusFielSpanHtml(CompanyGuid, rfc);
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetStatusFielSpanHtml]", additionalData: new { Exception = e.ToString(), CompanyGuid, rfc });
                // An empty string means both "no alert" and "lookup failed"; only the log tells
                // them apart.
                return string.Empty;
            }
        }

        public async Task<List<Guid>> GetUnconvertedFielRFC()
        {
            List<Guid> listGuid = new List<Guid>();

            try
            {
                var companies = await _storageQueryFacade.GetCompaniesWithUnconvertedFiel();
                // Only the GUIDs are kept. A failure in the query leaves the list empty, with no
                // exception for the caller.
                listGuid = companies.Select(c => c.CompanyGuid).ToList();
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetUnconvertedFielRFC]", additionalData: new { Exception = e.ToString() });
            }

            return listGuid;
        }

        public async Task<FielStatusDetails> GetStatusFielDetails(Guid CompanyGuid, string rfc)
        {
            // Starts at NoUbicado so that a failing GetStatus still returns a valid status.
            FielStatusDetails fielStatus = new FielStatusDetails() { status = FielStatus.NoUbicado };

            try
            {
                // Sin impersonation - usa la identidad del proceso que aloja optcambio
                optcambio.fiel.SatFiel SatFiel = new optcambio.fiel.SatFiel();

                fielStatus.status = await SatFiel.GetStatus(CompanyGuid);
                // Uses the status just fetched. If this call throws, that status is kept and
                // additionalInformation holds the exception message instead.
                fielStatus.additionalInformation = await SatFiel.AdditionalInformation(fielStatus.status, CompanyGuid, rfc);
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetStatusFielDetails]", additionalData: new { Exception = e.ToString(), CompanyGuid, rfc });
                // The raw exception message is handed to the caller as if it were the additional
                // information.
                fielStatus.additionalInformation = e.Message;
            }

            return fielStatus;
        }

        public async Task<List<DownloadScrappRequest>> GetAllScrappingRequest()
        {
            List<DownloadScrappRequest> result = null;

            try
            {
                // Returns null on failure rather than an empty list, so callers must check for
                // null.
                result = (await _storageQueryFacade.ObtenerTodasScrappRequestAsync()).ToList();
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetAllScrappingRequest]", additionalData: new { Exception = e.ToString() });
            }

            return result;
        }

        public async Task<DownloadScrappRequest> GetScrappTodayData(Guid companyGuid, string rfc)
        {
            DownloadScrappRequest data = new DownloadScrappRequest();
            string requestType = "WEB";

            try
            {
                // Falls back to an empty request object both when the query returns null and when
                // it throws, so the caller never receives null.
                data = await _storageQueryFacade.ObtenerUltimoScrappRequestAsync(companyGuid) ?? data;
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: GetScrappTodayData]", additionalData: new { Exception = e.ToString(), rfc });
            }

            return data;
        }

        public async Task SaveScrappRequest(DownloadScrappRequest scrappRequest)
        {
            string requestType = "WEB";

            try
            {
                // Failures are only logged. The caller gets a completed task either way and cannot
                // tell whether the request was saved.
                await _storageFacade.GuardarScrappRequestAsync(scrappRequest);
            }
            catch (Exception e)
            {
                OperationalServiceLogger.Error(source: this.GetType().FullName, message: "[Error: SaveScrappRequest]", additionalData: new { Exception = e.ToString() });
            }
        }
    }
}
