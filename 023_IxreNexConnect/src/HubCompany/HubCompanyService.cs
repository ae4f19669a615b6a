/*
 * A SignalR hub that exposes company, FIEL, scraping-request and schema operations to connected
 * clients. Most calls are forwarded to one CompanyRequestHandler, built in the constructor from
 * the orchestrator and from storage, ADD and impersonation services found through ServiceLocator.
 * Every handler call goes through one of two SafeHubCall wrappers: the value-returning one logs a
 * failure and returns a fallback chosen by return type, while the plain Task one logs and
 * rethrows. Connect and disconnect events keep CompanyConnectionMapper in step with live
 * connections. The two selection methods move a connection into a SignalR group named after the
 * chosen company, and some of their work runs as unawaited background tasks.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Fiel;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Scraping;
using IxreNex.Common;
using IxreNex.Infrastructure;
using IxreNex.Models;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
namespace IxreNex.Connect.HubCompany
{

    /// <summary>
    /// ASP.NET SignalR creates a hub instance for each invocation, so this constructor, including
    /// the orchestrator wait, runs before every client call, Ping included.
    /// </summary>
    public class HubCompanyService : Hub<ICompanyServicePush>, IHubCompanyService, IxreNex.Abstractions.Company.ICompany, IFiel, IScraping
    {
        /// <summary>
        /// Taken from the global connection manager, which can reach this hub's clients outside the
        /// current invocation, unlike the per-call Clients property.
        /// </summary>
        private readonly IHubContext<ICompanyServicePush> _hubContext;
        /// <summary>
        /// Built once per hub instance and used for nearly every operation; only DisableCompany and
        /// EnableCompany go to ServiceLocator.CompanyManager instead.
        /// </summary>
        private readonly CompanyRequestHandler _handler;

        public HubCompanyService()
        {
            _hubContext = GlobalHost.ConnectionManager.GetHubContext<HubCompanyService, ICompanyServicePush>();
            var orchestrator = WaitForOrchestrator();

            // The same orchestrator object fills both of the first two constructor parameters.
            _handler = new CompanyRequestHandler(orchestrator, orchestrator, ServiceLocator.StorageFacade, ServiceLocator.StorageQueryFacade, ServiceLocator.ADDService, ServiceLocator.ImpersonationService);

        }

        /// <summary>
        /// Polls ServiceLocator with retries counting 20, 19 … 1, which is 20 attempts with a 500
        /// ms blocking sleep after each miss, so the caller's thread can stall about 10 seconds
        /// before the exception.
        /// </summary>
        private static IOrchestrator WaitForOrchestrator()
        {
            var retries = 20;

            while (retries-- > 0)
            {
                var orchestrator = ServiceLocator.Orchestrator;
                if (orchestrator != null)
                    return orchestrator;

                // espera breve y vuelve a intentar
                System.Threading.Thread.Sleep(500);
            }

            // Thrown from the constructor, so the invoked hub method never runs and the client's
            // call fails with this message.
            throw new InvalidOperationException("El servicio de descarga no está listo. Reintente en unos segundos.");
        }

        public override Task OnConnected()
        {
            // Registering every connection lets the selection methods later look up which company
            // group this connection belongs to; OnDisconnected removes the entry again.
            CompanyConnectionMapper.RegisterConnection(Context.ConnectionId);
            return base.OnConnected();
        }

        public override async Task OnDisconnected(bool stopCalled)
        {
            CompanyConnectionMapper.RemoveConnection(Context.ConnectionId);
            await base.OnDisconnected(stopCalled);
        }

        /// <summary>
        /// Swallows the exception after logging and returns a per-type fallback, so clients get a
        /// value, not an error. Examples: CompanyIsDeleted yields false, and CreateCompany yields
        /// the text "Error en CreateCompany: &lt;message&gt;". Types not listed here, such as
        /// CompaniesData, List&lt;CompaniesData&gt; or Guid?, fall through to default(T), which is
        /// null. By contrast, List&lt;ADD.Company&gt; gets an empty list.
        /// </summary>
        private async Task<T> SafeHubCall<T>(Func<Task<T>> action, string operationName)
        {
            try
            {
                return await action();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"HubADDService - {operationName}: {ex.Message}");

                // Devolver valor por defecto según el tipo de retorno esperado
                if (typeof(T) == typeof(bool))
                    return (T)(object)false;
                if (typeof(T) == typeof(string))
                    return (T)(object)$"Error en {operationName}: {ex.Message}";
                if (typeof(T) == typeof(AddCompanyresponse))
                    return (T)(object)new AddCompanyresponse { addCompanyID = null, message = $"Error en {operationName}: {ex.Message}" };
                if (typeof(T) == typeof(IxreNex.Models.ADD.Company))
                    return (T)(object)new IxreNex.Models.ADD.Company { Id = null, Name = $"Error en {operationName}: {ex.Message}", RFC = null };
                if (typeof(T) == typeof(List<IxreNex.Models.ADD.Company>))
                    return (T)(object)new List<IxreNex.Models.ADD.Company>();

                return default(T);
            }
        }

        /// <summary>
        /// Logs with the same prefix, then rethrows, so Task-returning hub methods fault and
        /// SignalR reports the error to the calling client.
        /// </summary>
        private async Task SafeHubCall(Func<Task> action, string operationName)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "HubADDService - " + operationName + ": " + ex.Message);
                throw;
            }
        }

        public Task<bool> CompanyIsDeleted(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.CompanyIsDeleted(companyGuid), "CompanyIsDeleted");
        }

        public async Task<List<CompaniesData>> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "")
        {
            return await SafeHubCall(
                () => _handler.FindBlockedCompanyByDSLID(dslid, rfc), 
                "FindBlockedCompanyByDSLID"
                );
        }

         

        public Task<string> CreateCompany(CompaniesData company, FielRow fiel, bool isNewAdd)
        {
            return SafeHubCall(() => _handler.CreateCompany(company, fiel, isNewAdd), "CreateCompany");
        }

        public Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            return SafeHubCall(() => _handler.CreateCompanyFromFiel(fiel, companyName, dslId), "CreateCompanyFromFiel");
        }

        /// <summary>
        /// Wrapping the call in a lambda that returns true selects the generic overload, so a
        /// failure is logged and the returned Task still completes normally instead of faulting.
        /// </summary>
        public Task CreateXMLCompany(IxreNex.Models.ADD.Company addCompany, FielRow fiel)
        {
            return SafeHubCall(async () =>
            {
                await _handler.CreateXMLCompany(addCompany, fiel);
                return true;
            }, "CreateXMLCompany");
        }

        public Task DeleteCompany(CompaniesData company)
        {
            return SafeHubCall(() => _handler.DeleteCompany(company), "DeleteCompany");
        }

        public Task DeleteScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeHubCall(() => _handler.DeleteScrappRequest(scrappRequest), "DeleteScrappRequest");
        }

        public Task<List<CompaniesData>> GetAllCompanies()
        {
            return SafeHubCall(() => _handler.GetAllCompanies(), "GetAllCompanies");
        }

        public Task<string> GetAllCompaniesWithStatus()
        {
            return SafeHubCall(() => _handler.GetAllCompaniesWithStatus(), "GetAllCompaniesWithStatus");
        }

        public Task<List<string>> GetAllCompaniesGuid()
        {
            return SafeHubCall(() => _handler.GetAllCompaniesGuid(), "GetAllCompaniesGuid");
        }

        public Task<List<DownloadScrappRequest>> GetAllScrappingRequest()
        {
            return SafeHubCall(() => _handler.GetAllScrappingRequest(), "GetAllScrappingRequest");
        }


        public Task<CompaniesData> GetCompany(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.GetCompany(companyGuid), "GetCompany");
        }

        public Task<Guid?> GetCompanyDSLID(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.GetCompanyDSLID(companyGuid), "GetCompanyDSLID");
        }

        public Task<CompaniesAndFielData> GetCompanyAndFiel(Guid companyGuid, string rfc)
        {
            return SafeHubCall(() => _handler.GetCompanyAndFiel(companyGuid, rfc), "GetCompanyAndFiel");
        }

        public Task<DownloadScrappRequest> GetScrappTodayData(Guid companyGuid, string rfc)
        {
            return SafeHubCall(() => _handler.GetScrappTodayData(companyGuid, rfc), "GetScrappTodayData");
        }

        public Task LinkCompanyToADD(CompaniesData company, Guid? addID)
        {
            return SafeHubCall(() => _handler.LinkCompanyToADD(company, addID), "LinkCompanyToADD");
        }

        public Task SaveBlackList(ADDList addItem)
        {
            return SafeHubCall(() => _handler.SaveBlackList(addItem), "SaveBlackList");
        }

        public Task SaveCompany(CompaniesData company)
        {
            return SafeHubCall(() => _handler.SaveCompany(company), "SaveCompany");
        }

        public Task SaveScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeHubCall(() => _handler.SaveScrappRequest(scrappRequest), "SaveScrappRequest");
        }

        public Task<SelectedCompany> SelectCompanyByDSLID(Guid dslid)
        {
            return SafeHubCall(() => _handler.SelectCompanyByDSLID(dslid), "SelectCompanyByDSLID");
        }

        /// <summary>
        /// Moves the caller into the company's group and records it in the mapper before loading
        /// the selection. The initial data load is awaited, while the per-client push and the
        /// schema check run in the background.
        /// </summary>
        public async Task<SelectedCompany> SelectCompanyByGuid(Guid guid)
        {
            return await SafeHubCall(async () =>
            {
                var connectionId = Context.ConnectionId;
                var currentGroup = CompanyConnectionMapper.GetCompanyForConnection(connectionId);
                // Guid.Empty means the mapper has no selection for this connection. Reselecting
                // the same company skips the remove, and the following Add is then a repeat join
                // of the same group.
                if (currentGroup != Guid.Empty && currentGroup != guid)
                {
                    await Groups.Remove(connectionId, currentGroup.ToString("D").ToLowerInvariant());
                }

                // Group names are the GUID in "D" format, lower-cased, for example
                // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, so senders must build the name the same
                // way.
                await Groups.Add(connectionId, guid.ToString("D").ToLowerInvariant());
                CompanyConnectionMapper.SetCompanyForConnection(connectionId, guid);

                var selectedCompany = await _handler.SelectCompanyByGuid(guid);
                // Fire-and-forget: SelectCompany pushes to Clients.Caller after this method has
                // returned. Its failures are logged by SafeHubCall and never reach this method's
                // result.
                _ = Task.Run(() => SafeHubCall(() => _handler.SelectCompany(selectedCompany, Clients.Caller), $"BackgroundSelectCompany-{guid}"));

                // Verificar en CompanySchemaValidator si no esta las raices completa actualizar si el modelo es correcto
                if (selectedCompany?.CompanyData != null)
                {
                    // The schema check is attempted only for companies that have a DSLID, and only
                    // when the validator knows a current version to compare against.
                    if(selectedCompany.CompanyData.DSLID != null && !string.IsNullOrEmpty(CompanySchemaValidator.CurrentAddVersion))
                    {
                        // Validation is queued when the stored version is missing or differs. For
                        // example, a stored "1" against a current "2" triggers it, while equal
                        // values skip it.
                        if (string.IsNullOrEmpty(selectedCompany.CompanyData.AddSchemaVersion) || selectedCompany.CompanyData.AddSchemaVersion != CompanySchemaValidator.CurrentAddVersion)
                        {
                            _ = Task.Run(async () =>
                            {
                                try
                                {
                                    // The orchestrator is set on the validator right before each
                                    // background validation, read again from ServiceLocator, not
                                    // taken from this hub's handler.
                                    CompanySchemaValidator.SetOrchestrator(ServiceLocator.Orchestrator);
                                    await CompanySchemaValidator.ValidateSingleCompanyAsync(selectedCompany.CompanyData);
                                }
                                catch (Exception ex)
                                {
                                    // Errors in this background task go only to the console; they
                                    // are not passed through ExceptionManager and are not reported
                                    // to the client.
                                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] SelectCompany schema check error: {ex.Message}");
                                }
                            });
                        }
                    }
                }

                return selectedCompany;
            }, "SelectCompanyByGuid");
        }

        /// <summary>
        /// Same group switch as SelectCompanyByGuid, but everything is awaited here and no
        /// background work or schema check is started.
        /// </summary>
        public Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid companyGuid)
        {
            return SafeHubCall(async () =>
            {
                var connectionId = Context.ConnectionId;
                var currentGroup = CompanyConnectionMapper.GetCompanyForConnection(connectionId);
                if (currentGroup != Guid.Empty && currentGroup != companyGuid)
                {
                    await Groups.Remove(connectionId, currentGroup.ToString("D").ToLowerInvariant());
                }

                await Groups.Add(connectionId, companyGuid.ToString("D").ToLowerInvariant());
                CompanyConnectionMapper.SetCompanyForConnection(connectionId, companyGuid);

                return await _handler.SelectCompanyAndValidate(companyGuid);
            }, "SelectCompanyAndValidate");
        }

        public Task<bool> ToggleCompanyFavoriteStatus(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.ToggleCompanyFavoriteStatus(companyGuid), "ToggleCompanyFavoriteStatus");
        }

        public Task<string> ToggleCompanyEnable(Guid guidCompany)
        {
            return SafeHubCall(() => _handler.ToggleCompanyEnable(guidCompany), "ToggleCompanyEnable");
        }

        public Task<ToggleCompanyDelete> ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            return SafeHubCall(() => _handler.ToggleCompanyDelete(guidCompany, companyActionData), "ToggleCompanyDelete");
        }

        /// <summary>
        /// Saves the company first. With a FIEL supplied, it may save the company a second time
        /// before upserting the certificate, and a failure at any step is logged and rethrown.
        /// </summary>
        public Task UpdateCompany(CompaniesData company, FielRow fiel = null)
        {
            return SafeHubCall(
                async () => 
                {
                    await _handler.UpdateCompany(company);

                    if (fiel != null)
                    {
                        // The FIEL is bound to the company when the company is not yet flagged as
                        // having one, or when the FIEL carries no company GUID. For example, a
                        // company with RFC "abc010101xyz" and TieneFIEL false gives fiel.RFC
                        // "ABC010101XYZ", sets TieneFIEL true and saves the company again.
                        if (!company.TieneFIEL || fiel.CompanyGuid == Guid.Empty)
                        {
                            fiel.CompanyGuid = company.CompanyGuid;
                            fiel.RFC = company.RFC.ToUpper();
                            company.TieneFIEL = true;
                            await _handler.UpdateCompany(company);
                        }

                        // Runs whenever a FIEL is passed, whether or not the binding step above
                        // ran.
                        await _handler.UpsertFielCertificate(fiel);
                    }

                },
                "UpdateCompany");
        }

        public Task UpdateScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeHubCall(() => _handler.UpdateScrappRequest(scrappRequest), "UpdateScrappRequest");
        }

        /// <summary>
        /// Returns true as soon as the handler reports the pair unique. Otherwise it loads every
        /// company and returns true only when currentGuid parses and no company with a different
        /// GUID matches both RFC and name, ignoring case. An unparsable or empty currentGuid
        /// therefore gives false, and so does any exception, through the bool fallback.
        /// </summary>
        public Task<bool> ValidateCompanyUniqueness(string rfc, string name, string currentGuid)
        {
            // The company being edited (currentGuid) does not count as its own duplicate.
            return SafeHubCall(async () => await _handler.ValidateCompanyUniqueness(rfc, name)
                || Guid.TryParse(currentGuid, out var guid) && !(await _handler.GetAllCompanies()).Any(c => c.CompanyGuid != guid
                    && string.Equals(c.RFC, rfc, StringComparison.OrdinalIgnoreCase) && string.Equals(c.Nombre, name, StringComparison.OrdinalIgnoreCase)), "ValidateCompanyUniqueness");
        }


        public Task<FielRow> GetFiel(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.GetFiel(companyGuid), "GetFiel");
        }

        public Task<List<FielRow>> GetAllFiels()
        {
            return SafeHubCall(() => _handler.GetAllFiels(), "GetAllFiels");
        }

        public Task SaveFiel(FielRow fiel)
        {
            return SafeHubCall(() => _handler.SaveFiel(fiel), "SaveFiel");
        }

        public Task UpdateFiel(FielRow fiel)
        {
            return SafeHubCall(() => _handler.UpdateFiel(fiel), "UpdateFiel");
        }

        public Task DeleteFiel(FielRow fiel)
        {
            return SafeHubCall(() => _handler.DeleteFiel(fiel), "DeleteFiel");
        }

        public Task DeleteFiel(Guid companyGuid)
        {
            return SafeHubCall(() => _handler.DeleteFiel(companyGuid), "DeleteFiel");
        }

        /// <summary>
        /// The desktop program's names for enabling, disabling a company and deleting a FIEL by
        /// company (its proxies invoke these).
        /// </summary>
        public Task DisableCompany(CompaniesData company)
        {
            // Unlike the other operations, these two call ServiceLocator.CompanyManager directly,
            // bypassing _handler.
            return SafeHubCall(() => ServiceLocator.CompanyManager.DisableCompany(company), "DisableCompany");
        }

        public Task EnableCompany(CompaniesData company)
        {
            return SafeHubCall(() => ServiceLocator.CompanyManager.EnableCompany(company), "EnableCompany");
        }

        public Task DeleteFielByRfc(Guid companyGuid)
        {
            // Delegates to DeleteFiel(Guid), so it deletes by company GUID and shares that
            // method's logging and rethrow.
            return DeleteFiel(companyGuid);
        }

        public Task<bool> IsCertificateValid(string certData)
        {
            return SafeHubCall(() => _handler.IsCertificateValid(certData), "IsCertificateValid");
        }

        public Task<FielStatus> GetStatusFielAsync(Guid CompanyGuid)
        {
            return SafeHubCall(() => _handler.GetStatusFielAsync(CompanyGuid), "GetStatusFielAsync");
        }

        public Task<bool> IsFielStatusInErrorList(FielStatus status)
        {
            return SafeHubCall(() => _handler.IsFielStatusInErrorList(status), "IsFielStatusInErrorList");
        }

        public Task<string> GetAdditionalInformationFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays = false)
        {
            return SafeHubCall(() => _handler.GetAdditionalInformationFielAsync(status, CompanyGuid, rfc, onlySpecificDays), "GetAdditionalInformationFielAsync");
        }

        public Task<string> GetStatusFielSpanHtml(Guid CompanyGuid, string rfc)
        {
            return SafeHubCall(() => _handler.GetStatusFielSpanHtml(CompanyGuid, rfc), "GetStatusFielSpanHtml");
        }

        public Task<List<Guid>> GetUnconvertedFielRFCs()
        {
            return SafeHubCall(() => _handler.GetUnconvertedFielRFC(), "GetUnconvertedFielRFCs");
        }

        public Task<FielStatusDetails> GetStatusFielDetails(Guid CompanyGuid, string rfc)
        {
            return SafeHubCall(() => _handler.GetStatusFielDetails(CompanyGuid, rfc), "GetStatusFielDetails");
        }

        /// <summary>
        /// Unlike the background check in SelectCompanyByGuid, this validates without comparing
        /// schema versions or checking for a DSLID, and it is awaited, so validation errors are
        /// rethrown to the caller.
        /// </summary>
        public Task ValidateAndUpdateSchemas(Guid companyGuid)
        {
            return SafeHubCall(
                async () =>
                {
                    var Company = await _handler.GetCompany(companyGuid);
                    await CompanySchemaValidator.ValidateSingleCompanyAsync(Company);

                }, "ValidateAndUpdateSchemas");
        }

        /// <summary>
        /// The Obsolete attribute with error set to true makes any compiled call to this method a
        /// build error.
        /// </summary>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public async Task ValidateSchemasAsync(string endpoint, CompaniesData Company)
        {
            var allAddLists = (await _handler.GetAllCompanies()).FindAll(x=> x.EsActiva && x.EsDescargaAutomatica && x.DSLID != null );
            Guid? guidEmpresa = Company.DSLID ;
            allAddLists = allAddLists.FindAll(x => x.EsActiva && x.DSLID == guidEmpresa);
          

        }

        /// <summary>
        /// Only writes a timestamped console line. Because the constructor runs first, a Ping still
        /// fails while the orchestrator is unavailable.
        /// </summary>
        public async Task Ping()
        {
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] - [PING] CompanyService");
        }


    }
}
