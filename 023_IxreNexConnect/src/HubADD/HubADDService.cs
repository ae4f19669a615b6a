/*
 * Exposes a SignalR hub through which clients look up and create companies in the ADD service
 * reached via SACI, and migrates company records into local storage. Each hub instance pulls the
 * storage facades from ServiceLocator, blocks until an orchestrator exists and builds a
 * CompanyRequestHandler for storage work. On connect, RunSaciCheckAsync starts without being
 * awaited and runs StartMigrationToCompanies. That method first calls GetSaciAvailabilityAsync,
 * which probes the endpoint and may create or drop the shared ServiceLocator.ADDService. It then
 * either creates local companies for ADD companies missing locally, or turns stored FIELs that
 * have no company record into companies. Public hub methods go through SafeHubCall, so failures
 * are logged and clients receive a fallback value; state is shared through static ServiceLocator
 * flags that several methods read and GetSaciAvailabilityAsync writes.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using IxreNex.Common;
using IxreNex.Connect.HubCompany;
using IxreNex.DataStorage.Application;
using IxreNex.Abstractions.Connect;
using IxreNex.ADD;
using IxreNex.Infrastructure;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace IxreNex.Connect.HubADD
{
    public class HubADDService : Hub<IADDServicePush>, IHubADDService
    {
        /// <summary>
        /// Does the storage reads and the company creation used by the migration; it is built in
        /// the constructor and wraps the orchestrator obtained there.
        /// </summary>
        private readonly CompanyRequestHandler _handler;
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        public HubADDService()
        {
            _storageFacade = ServiceLocator.StorageFacade;
            _storageQueryFacade = ServiceLocator.StorageQueryFacade;
            // Blocks the constructing thread for up to about ten seconds; if no orchestrator
            // appears, the exception from WaitForOrchestrator aborts creation of the hub instance.
            var orchestrator =  WaitForOrchestrator();
            // The same orchestrator instance is passed for both of the first two parameters.
            _handler = new CompanyRequestHandler(
                orchestrator,
                orchestrator,               
                 _storageFacade,
                 _storageQueryFacade,
                ServiceLocator.ADDService,
                ServiceLocator.ImpersonationService
            );
        }

        /// <summary>
        /// Espera hasta que el Orchestrator esté disponible (máx ~10s).
        /// </summary>
        private static IxreNex.Abstractions.Orchestrator.IOrchestrator WaitForOrchestrator()
        {
            // Intenta varias veces con pequeña espera
            for (int attempt = 0; attempt < 20; attempt++)
            {
                // Twenty attempts with a 500 ms sleep after each miss give roughly 10 s in total
                // before giving up.
                var o = ServiceLocator.Orchestrator;
                if (o != null) return o;
                System.Threading.Thread.Sleep(500);
            }
            throw new InvalidOperationException("El servicio de descarga no está listo. Reintente en unos segundos.");
        }





        public override Task OnConnected()
        {
            // Not awaited, so the connection completes while migration and the status push
            // continue in the background; RunSaciCheckAsync catches and logs its own errors.
            RunSaciCheckAsync();

            return base.OnConnected();

        }
        internal async Task RunSaciCheckAsync()
        {
            try
            {
                // Runs before the SACI check below, and through GetSaciAvailabilityAsync it can
                // set or clear ServiceLocator.ADDService, so the condition on the next line sees
                // the refreshed value.
                await StartMigrationToCompanies();
                if (ServiceLocator.IsInstalledSaci && ServiceLocator.ADDService != null)
                {
                    var tempDir = ServiceLocator.ADDService.GetTempDirectory();

                    // Broadcasts to every connected client, not just the one connecting, so each
                    // new connection re-sends the status to all clients.
                    await Clients.All.OnSACIStatusChanged(
                        ServiceLocator.IsInstalledSaci,
                        ServiceLocator.IsActivoSaci,
                        ServiceLocator.ADDService.SaciUri,
                        tempDir
                    );


                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the current method's name and swallowed, so
                // nothing reaches the connecting client.
                ExceptionManager.ManageException(ex, string.Concat(System.Reflection.MethodBase.GetCurrentMethod()?.ToString(), ":", ex.Message), "");

            }
        }


        /// <summary>
        /// Método helper para llamadas seguras desde SignalR: devuelve un valor por defecto según tipo T.
        /// </summary>
        private async Task<T> SafeHubCall<T>(Func<Task<T>> action, string operationName)
        {
            // Any exception from the action is logged with operationName, and a per-type fallback
            // is returned instead of being rethrown to the SignalR client.
            try
            {
                return await action();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"HubADDService - {operationName}: {ex.Message}", "");

                // Devuelve un valor por defecto seguro (no nulo en los tipos soportados por SignalR)
                if (typeof(T) == typeof(bool))
                    return (T)(object)false;

                // For string results the fallback carries the error text, so a caller cannot tell
                // it apart from a normal string by its type.
                if (typeof(T) == typeof(string))
                    return (T)(object)($"Error en {operationName}: {ex.Message}");

                // The error response has a null id and carries the message, so callers can detect
                // failure by checking addCompanyID.
                if (typeof(T) == typeof(AddCompanyresponse))
                    return (T)(object)new AddCompanyresponse { addCompanyID = null, message = $"Error en {operationName}: {ex.Message}" };

                // The error Company has a null Id and puts the message in Name.
                if (typeof(T) == typeof(Company))
                    return (T)(object)new Company { Id = null, Name = $"Error en {operationName}: {ex.Message}", RFC = null };

                if (typeof(T) == typeof(List<Company>))
                    return (T)(object)new List<Company>();

                // Para otros tipos, devuelve default(T) sólo si es tipo valor (nullable o no), o honrar null si es ref-type.
                // Evita casteos imposibles.
                if (typeof(T).IsValueType)
                {
                    // Both branches return default: zero or false for value types, null for
                    // reference types.
                    return default!;
                }

                // ref-type -> null
                return default!;
            }
        }

        public async Task<AddCompanyresponse> CreateCompanyInADD(CompaniesData company)
        {
            // Task.Run moves the ADD call onto a thread-pool thread; only the id is taken from the
            // result, and the message is fixed text.
            return await SafeHubCall(() => Task.Run(async () =>
            {
                var result = await ServiceLocator.ADDService.CreateCompanyInADD(company);
                return new AddCompanyresponse
                {
                    addCompanyID = result.addCompanyID,
                    message = "Empresa creada correctamente"
                };
            }), nameof(CreateCompanyInADD));
        }





        public async Task<Company> GetCompanyInfo(Guid guidCompany)
        {
            return await SafeHubCall(() => Task.Run(() =>
            {
                // The placeholder Company is returned only when the service is missing and SACI is
                // installed.
                if (ServiceLocator.ADDService == null && ServiceLocator.IsInstalledSaci)
                {
                    return new Company { Id = null, Name = "Servicio ADD no disponible", RFC = null };
                }

                // The GUID is passed in hyphenated "D" format, 36 characters, lower-cased.
                var companyInfo = ServiceLocator.ADDService.GetCompanyInfo(
                    guidCompany.ToString("D").ToLowerInvariant()
                );
                return companyInfo;
            }), nameof(GetCompanyInfo));
        }


        /// <summary>
        /// A null or empty RFC skips the lookup and returns an empty list rather than all
        /// companies.
        /// </summary>
        public async Task<List<Company>> GetCompanies(string RFC)
        {
            return await SafeHubCall(async () =>
            {
                if (ServiceLocator.ADDService == null && ServiceLocator.IsInstalledSaci)
                {
                    // The placeholder row puts the same text in Id, Name and RFC.
                    var default_list = new List<Company> {
                        new Company{
                        Id="Servicio ADD no disponible",
                        Name = "Servicio ADD no disponible",
                        RFC = "Servicio ADD no disponible"}

                    };

                    return default_list;
                }

                var manager = ServiceLocator.ADDService;
                List<Company> filtered = new List<Company>();
                if (!string.IsNullOrEmpty(RFC))
                {
                    // Matching ignores case and trims only the argument, not the stored RFC; a
                    // blank name is replaced by the RFC and other names are HTML-decoded.
                    filtered = manager.GetCompanies(true)
                        .Where(x => x.RFC.Equals(RFC.Trim(), StringComparison.OrdinalIgnoreCase))
                        .Select(x => new Company
                        {
                            Id = x.Id,
                            Name = string.IsNullOrWhiteSpace(x.Name) ? x.RFC : WebUtility.HtmlDecode(x.Name),
                            RFC = x.RFC
                        }).ToList();






                }

                return filtered;
            }, nameof(GetCompanies));
        }

        /// <summary>
        /// The lambda is not async, so each path wraps its list in Task.FromResult; names get the
        /// same RFC fallback and HTML decoding as the filtered overload.
        /// </summary>
        public async Task<List<Company>> GetCompanies()
        {
            return await SafeHubCall(() =>
            {
                if (ServiceLocator.ADDService == null && ServiceLocator.IsInstalledSaci)
                {
                    var default_list = new List<Company> {
                        new Company{
                        Id="Servicio ADD no disponible",
                        Name = "Servicio ADD no disponible",
                        RFC = "Servicio ADD no disponible"}

                    };

                    return Task.FromResult(default_list);
                }

                var list = ServiceLocator.ADDService
                               .GetCompanies().Select(x => new Company
                               {
                                   Id = x.Id,
                                   Name = string.IsNullOrWhiteSpace(x.Name) ? x.RFC : WebUtility.HtmlDecode(x.Name),
                                   RFC = x.RFC
                               }).ToList();

                return Task.FromResult(list);
            }, nameof(GetCompanies));
        }

        public async Task<SaciAvailabilityResult> GetSaciAvailabilityAsync()
        {
            return await SafeHubCall(async () =>
            {
                // When SACI is not installed, no probe is made and the stored flags are reported
                // as they are.
                if (!ServiceLocator.IsInstalledSaci)
                    return new SaciAvailabilityResult { IsSaciInstalled = ServiceLocator.IsInstalledSaci, IsActive = ServiceLocator.IsActivoSaci };

                // Prefers the live manager's URI and falls back to the configured endpoint; with
                // neither, the stored flags are reported without a probe.
                var endpoint = ServiceLocator.ADDService?.SaciUri ?? ServiceLocator.SaciEndpoint;
                if (string.IsNullOrEmpty(endpoint))
                    return new SaciAvailabilityResult { IsSaciInstalled = ServiceLocator.IsInstalledSaci, IsActive = ServiceLocator.IsActivoSaci };

                // Runs the probe on the thread pool; Task.Run unwraps the inner task, so check
                // holds the probe's result.
                var check = await Task.Run(() => new SaciConfiguration().CheckAvailabilityAsync(endpoint));
                // Writes the shared flag that RunSaciCheckAsync and other callers read.
                ServiceLocator.IsActivoSaci = check.isActive;

                // Acts only on a state change: becoming active with no manager creates one on the
                // probed endpoint, and becoming inactive with a manager drops it; unchanged states
                // send no broadcast.
                if (check.isActive && ServiceLocator.ADDService == null)
                {
                    ServiceLocator.ADDService = new ADDManager(check.endpoint);
                    // Broadcasts through the global hub context to all clients, sending the new
                    // manager's temp directory.
                    await GlobalHost.ConnectionManager
                        .GetHubContext<HubADDService, IADDServicePush>()
                        .Clients.All.OnSACIStatusChanged(ServiceLocator.IsInstalledSaci, ServiceLocator.IsActivoSaci, check.endpoint, ServiceLocator.ADDService.GetTempDirectory());
                }
                else if (!check.isActive && ServiceLocator.ADDService != null)
                {
                    // Later calls that reach the ADD service see null until a probe reports the
                    // service active again.
                    ServiceLocator.ADDService = null;
                    // The inactive broadcast sends an empty temp directory.
                    await GlobalHost.ConnectionManager
                        .GetHubContext<HubADDService, IADDServicePush>()
                        .Clients.All.OnSACIStatusChanged(ServiceLocator.IsInstalledSaci, ServiceLocator.IsActivoSaci, check.endpoint, string.Empty);
                }

                // IsActive reports the probe result, which matches the flag just stored.
                return new SaciAvailabilityResult { IsSaciInstalled = ServiceLocator.IsInstalledSaci, IsActive = check.isActive, Endpoint = check.endpoint };
            }, nameof(GetSaciAvailabilityAsync));
        }
        /// <summary>
        /// Devuelve siempre al menos:
        /// - [ { Id = "", Name = "Ninguna", RFC = "BBBB111111" } ]
        /// - si SACI está instalado → también { Id = "", Name = "Generar ADD", RFC = "AAAA000000" }
        /// - si SACI está instalado y rfc no está vacío → igualmente añade los que coincidan por RFC
        /// </summary>
        public async Task<List<Company>> GetAddCompanyList(string rfc)
        {
            // Matches come first, then "Generar ADD" when SACI is installed, then "Ninguna" last;
            // for example, SACI installed with two RFC matches gives four entries.
            return await SafeHubCall(async () =>
            {
                var filtered = new List<Company>();

                if (ServiceLocator.IsInstalledSaci)
                {
                    var manager = ServiceLocator.ADDService;
                    if (manager != null && !string.IsNullOrEmpty(rfc))
                    {
                        // If SACI is installed but the service is missing, no matches are added
                        // and only the fixed entries are returned.
                        filtered = manager.GetCompanies(true)
                            .Where(x => x.RFC.ToUpper() == rfc.ToUpper().Trim())
                            .Select(ADD => new Company { Id = ADD.Id, Name = string.IsNullOrWhiteSpace(ADD.Name) ? ADD.RFC : WebUtility.HtmlDecode(ADD.Name), RFC = ADD.RFC })
                            .ToList();


                    }
                }

                // The null placeholder used when SACI is not installed is removed by the Where,
                // leaving one or two fixed entries.
                var soloSaci = new List<Company>
                {
                    ServiceLocator.IsInstalledSaci
                        ? new Company
                        {
                            Id = "",
                            Name = "Generar ADD",
                            RFC = "AAAA000000"
                        }
                        : null!,
                    new Company
                    {
                        Id = "",
                        Name = "Ninguna",
                        RFC = "BBBB111111"
                    }
                }
                .Where(c => c != null)
                .ToList();

                filtered.AddRange(soloSaci);

                // Awaiting Task.FromResult simply yields the same list.
                return await Task.FromResult(filtered);
            }, nameof(GetAddCompanyList));
        }

        /// <summary>
        /// A null or empty Guidempresa migrates every candidate; any other value limits the
        /// SACI-active branch to that one company.
        /// </summary>
        public async Task StartMigrationToCompanies(Guid? Guidempresa = null)
        {
            try
            {
                // Filtrar empresas si Guidempresa está presente
                Func<Company, bool> IncludeCompany = c =>
                {
                    return Guid.TryParse(c.Id?.Trim(), out Guid parsed)
                           ? parsed == Guidempresa.Value
                           : false;
                };

                // Solo continuar si SACI está activo y disponible
                var saci = await GetSaciAvailabilityAsync();
                // With SACI active, ADD is the source; otherwise, including when SACI is not
                // installed, local FIEL records are the source.
                if (saci.IsActive)
                {
                    //Migrar Blacklist de los que faltan en xmlfiel y crear empresa
                    var missingCompanies = (await FindCompaniesMissingInLocal()).ToList();

                    // Filtrar por Guidempresa si es válido
                    if (Guidempresa.HasValue && Guidempresa.Value != Guid.Empty)
                        missingCompanies = missingCompanies.Where(IncludeCompany).ToList();

                    if (missingCompanies.Any())
                    {
                        // Recuperar todos los FIELs en memoria
                        var fielDict = (await _handler.GetAllFiels())
                                     .ToDictionary(f => f.CompanyGuid);

                        // Creations run concurrently, and each failure is logged per company
                        // without stopping the others.
                        await Task.WhenAll(missingCompanies.Select(async companyAdd =>
                        {
                            try
                            {
                                // Guid.Parse throws on a non-GUID id and is caught per company;
                                // with no matching FIEL, null is passed on to CreateXMLCompany.
                                fielDict.TryGetValue(Guid.Parse(companyAdd.Id), out var matchingFiel);
                                await _handler.CreateXMLCompany(companyAdd, matchingFiel!);
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"StartMigrationToCompanies - Crear {companyAdd.RFC}: {ex.Message}", "");
                            }
                        }));
                    }
                    missingCompanies = null;
                }
                else
                {
                    // Migrar registros desde Blacklist y xmlFiels a xmlCompany
                    var fielList = await _handler.GetAllFiels();
                    // The company list is read only to learn which CompanyGuids already exist.
                    var companyList = await _handler.GetAllCompanies();
                    // The hash set keeps the membership test constant-time for each FIEL.
                    var existingGuids = new HashSet<Guid>(companyList.Select(c => c.CompanyGuid));

                    // Filtrar a los FIELs que no están en Companies
                    var fielsToMigrate = fielList.Where(f => !existingGuids.Contains(f.CompanyGuid)).ToList();
                    if (fielsToMigrate.Any())
                    {
                        // Conversions run concurrently; a failure for one FIEL is logged with its
                        // CompanyGuid and the rest continue.
                        await Task.WhenAll(fielsToMigrate.Select(async fiel =>
                        {
                            try
                            {
                                // 1) Obtén la RFC
                                var rfc = fiel.RFC;
                                // 2) Crea la empresa en datastorage
                                await _handler.CreateCompanyFromFiel(fiel, rfc, null);
                            }
                            catch (Exception ex)
                            {
                                ExceptionManager.ManageException(ex, $"StartMigrationToCompanies - Convertir {fiel.CompanyGuid}: {ex.Message}", "");
                            }
                        }));
                    }
                    fielList = null;
                    companyList = null;
                    existingGuids = null;
                    fielsToMigrate = null;
                }
            }
            catch (Exception ex)
            {


                // Errors outside the per-item handlers, such as failures while reading or
                // filtering lists, stop the whole migration and are only logged.
                ExceptionManager.ManageException(
                    ex,
                    $"StartMigrationToCompanies - Error general: {ex.Message}",
                    "");
            }
        }

        internal async Task<IEnumerable<Company>> FindCompaniesMissingInLocal()
        {
            // Called from StartMigrationToCompanies only after the availability check reports SACI
            // active, so the manager has normally just been set.
            var manager = ServiceLocator.ADDService;
            var addCompanies = manager
                .GetCompanies(true)   // que sean solo las activas
                .ToList();

            // 1) leo la blacklist y las empresas locales, y actualizo sus RFC
            var blackList = await _handler.GetBlackList();
            var xmlCompanies = await _handler.GetAllCompanies();
            // The RFC refresh runs first and edits the blacklist and local company entries in
            // place, so the filter below compares against the refreshed RFCs.
            var updatedBlackList = await UpdateBlacklistWithMissingRfc(blackList, xmlCompanies, addCompanies);

            // 2) extraigo el GUID de cada Company.Id
            var addGuids = addCompanies
                .Select(addc => new { addc, addcGuid = Guid.Parse(addc.Id) })
                .Where(x => !updatedBlackList.Any(b => b.DSLID == x.addcGuid && b.RFC == x.addc.RFC?.Trim().ToUpper())
                         && !xmlCompanies.Any(c => c.DSLID.HasValue && c.DSLID.Value == x.addcGuid && c.RFC == x.addc.RFC?.Trim().ToUpper()))
                .Select(b => b.addc);
            // The query is deferred, so parsing and filtering happen when the caller enumerates
            // it, inside the caller's try block.
            return addGuids;
        }



        /// <summary>
        /// Logs and swallows write failures, so one failed update does not fault the Task.WhenAll
        /// in UpdateBlacklistWithMissingRfc.
        /// </summary>
        private async Task SafeUpdateCompany(CompaniesData company)
        {
            try
            {
                await _storageFacade.ActualizarEmpresaAsync(company);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"SafeUpdateCompany - {company.DSLID}: {ex.Message}", "");
            }
        }
        /// <summary>
        /// Stores the blacklist item's new RFC under its DSLID; failures are logged and swallowed,
        /// like SafeUpdateCompany.
        /// </summary>
        private async Task SafeUpdateBlackList(ADDList item)
        {
            try
            {
                await _storageFacade.ActualizarADDListItemsAsync(item.DSLID, item.RFC);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"SafeUpdateBlackList - {item.DSLID}: {ex.Message}", "");
            }
        }
        /// <summary>
        /// Copies RFC and name from active ADD companies onto blacklist entries and local companies
        /// with the same GUID, queues a write for each change and returns the same, now edited,
        /// blacklist.
        /// </summary>
        private async Task<List<ADDList>> UpdateBlacklistWithMissingRfc(
            List<ADDList> blackList,
            IEnumerable<CompaniesData> xmlCompanies,
            List<Company> addCompanies)
        {
            int actualizados = 0;
            var tasks = new List<Task>();
            foreach (var item in blackList)
            {
                try
                {
                    var dslid = item.DSLID;
                    bool seActualizo = false;

                    // ADD ids that do not parse as GUIDs never match.
                    var matchingCompany = addCompanies.FirstOrDefault(c => Guid.TryParse(c.Id, out Guid parsed) ? parsed == dslid : false);
                    if (matchingCompany != null && !string.IsNullOrWhiteSpace(matchingCompany.RFC))
                    {
                        // The RFC is normalised before comparing, e.g. " abc123 " becomes
                        // "ABC123", so entries already stored that way are left alone.
                        var rfcNuevo = matchingCompany.RFC.Trim().ToUpper();
                        var nombreNuevo = matchingCompany.Name;

                        // Actualizar blackList
                        if (item.RFC != rfcNuevo)
                        {
                            // The item is edited before the write, so the returned list carries
                            // the new RFC even if saving it fails.
                            item.RFC = rfcNuevo;
                            tasks.Add(SafeUpdateBlackList(item));
                            seActualizo = true;
                        }

                        // Actualizar xmlCompanies
                        var xmlMatch = xmlCompanies.FirstOrDefault(b => b.DSLID == dslid);
                        if (xmlMatch is not null)
                        {
                            if (xmlMatch.RFC != rfcNuevo || xmlMatch.Nombre != nombreNuevo)
                            {
                                xmlMatch.RFC = rfcNuevo;
                                xmlMatch.Nombre = nombreNuevo;
                                tasks.Add(SafeUpdateCompany(xmlMatch));
                                seActualizo = true;
                            }
                        }

                        // An item counts once even when both the blacklist and the company record
                        // changed.
                        if (seActualizo)
                            actualizados++;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"UpdateBlacklistWithMissingRfc - Item {item.DSLID}: {ex.Message}", "");
                    // Rethrowing ends the loop before the queued writes are awaited, although they
                    // have already started.
                    throw;
                }
            }

            // Espera a que todas las operaciones asincronas terminen
            if (tasks.Any())
                await Task.WhenAll(tasks);

            // Writes a console line only when at least one entry changed.
            if (actualizados > 0)
                Console.WriteLine($"Se actualizaron {actualizados} registros en blacklist y xmlCompanies con RFC de addCompanies.");

            return blackList;
        }

    }
}
