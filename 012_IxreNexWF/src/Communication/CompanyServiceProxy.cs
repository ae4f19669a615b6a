/*
 * Forwards company, FIEL and scraping operations from the Windows Forms client to a SignalR hub.
 * Each interface member passes a hub method name and its arguments to one of two SafeInvoke
 * helpers. The name is usually taken with nameof from an interface member and sometimes written as
 * a literal. Each helper first calls EnsureConnectedAsync, which starts the shared HubConnection
 * only when it is not connected, and then invokes the hub. Any exception is logged and swallowed,
 * so callers get default(T) or a completed Task instead of an error. Two window-facing methods,
 * GetCompanies and DesactiveCompanyByFielMissing, build on these calls.
 */
using IxreNex.Abstractions.Company;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Fiel;
using IxreNex.Abstractions.Scraping;
using IxreNex.Logger;
using IxreNex.Models;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxreNex.WF.Communication
{
    /// <summary>
    /// Implements four interfaces over one hub proxy. The connection is received from the caller,
    /// and this class starts it when needed but never stops or disposes it.
    /// </summary>
    public class CompanyServiceProxy : IHubCompanyService, ICompany, IFiel, IScraping
    {
        private readonly Form _owner;
        /// <summary>
        /// Must be a proxy created on _connection, because reconnection acts on _connection while
        /// every invocation goes through this proxy.
        /// </summary>
        private readonly IHubProxy _hubProxy;
        private readonly HubConnection _connection;

        /// <summary>
        /// No arguments are checked here, so a null connection or proxy surfaces only on the first
        /// call, where SafeInvoke catches and logs it.
        /// </summary>
        public CompanyServiceProxy(Form ownerForm, HubConnection connection, IHubProxy hubProxy)
        {
            _owner = ownerForm;
            _connection = connection;
            _hubProxy = hubProxy;
        }

        /// <summary>
        /// With the defaults, Start is tried at most 5 times with a 2000 ms pause after each
        /// failure, so about 10 seconds of waiting plus the attempts themselves pass before it
        /// gives up. An already connected state skips the loop and the final check.
        /// </summary>
        private async Task EnsureConnectedAsync(int maxRetries = 5, int delayMs = 2000)
        {
            int attempts = 0;
            while (_connection.State != ConnectionState.Connected && attempts < maxRetries)
            {
                attempts++;
                try
                {
                    await _connection.Start();
                    // Returns as soon as one Start completes without throwing, without rereading
                    // State.
                    return;
                }
                catch (Exception)
                {
                    // The pause also follows the last failed attempt, just before the final state
                    // check.
                    await Task.Delay(delayMs);
                }
            }

            // Reached after all retries fail, or at once when maxRetries is zero or less and the
            // connection is down.
            if (_connection.State != ConnectionState.Connected)
            {
                throw new InvalidOperationException("No se pudo reconectar al servidor SignalR.");
            }
        }

        /// <summary>
        /// Failures of any kind, including reconnection giving up, yield default(T). For example, a
        /// lost server makes CompanyIsDeleted return false and GetCompany return null, the same as
        /// a real false or missing company.
        /// </summary>
        private async Task<T> SafeInvoke<T>(string method, params object[] args)
        {
            try
            {
                await EnsureConnectedAsync();
                return await _hubProxy.Invoke<T>(method, args);
            }
            catch (Exception ex)
            {
                // The log entry carries the hub method name and the exception, which is the only
                // trace of the failure.
                IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error en Invoke '{method}': {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                return default;
            }
        }

        /// <summary>
        /// Same connect, invoke and log pattern for calls with no result. The returned Task always
        /// completes normally, so awaiting callers cannot tell success from failure.
        /// </summary>
        private async System.Threading.Tasks.Task SafeInvoke(string method, params object[] args)
        {
            try
            {
                await EnsureConnectedAsync();
                await _hubProxy.Invoke(method, args);
            }
            catch (Exception ex)
            {
                IxreNex.Logger.Logger.WriteLog(LoggerType.Error, $"Error en Invoke '{method}': {ex.Message}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        #region Implementacion ICompany
        /// <summary>
        /// Hub names written as literals must match the server method exactly, since no compiler
        /// check ties them to an interface member.
        /// </summary>
        public Task<bool> CompanyIsDeleted(Guid companyGuid)
        {
            return SafeInvoke<bool>("CompanyIsDeleted", companyGuid);
        }

        public Task<string> CreateCompany(CompaniesData company, FielRow fiel, bool isNewAdd)
        {
            return SafeInvoke<string>("CreateCompany", company, fiel, isNewAdd);
        }

        public Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            return SafeInvoke<CompaniesData>("CreateCompanyFromFiel", fiel, companyName, dslId);
        }

        public Task CreateXMLCompany(Company addCompany, FielRow fiel)
        {
            return SafeInvoke("CreateXMLCompany", addCompany, fiel);
        }

        public Task DeleteCompany(CompaniesData company)
        {
            return SafeInvoke("DeleteCompany", company);
        }

        public Task DeleteScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeInvoke("DeleteScrappRequest", scrappRequest);
        }

        public Task DisableCompany(CompaniesData company)
        {
            return SafeInvoke("DisableCompany", company);
        }

        public Task EnableCompany(CompaniesData company)
        {
            return SafeInvoke("EnableCompany", company);
        }

        public Task<List<CompaniesData>> GetAllCompanies()
        {
            // nameof yields only the bare member name, "GetAllCompanies", so renaming the
            // interface member also changes the hub method that is invoked.
            return SafeInvoke<List<CompaniesData>>(nameof(ICompany.GetAllCompanies));
        }

        public Task<string> GetAllCompaniesWithStatus()
        {
            return SafeInvoke<string>(nameof(ICompany.GetAllCompaniesWithStatus));
        }

        public Task<List<string>> GetAllCompaniesGuid()
        {
            return SafeInvoke<List<string>>(nameof(ICompany.GetAllCompaniesGuid));
        }

        public Task<List<DownloadScrappRequest>> GetAllScrappingRequest()
        {
            // The hub name comes from IScraping even though this sits among the ICompany members.
            return SafeInvoke<List<DownloadScrappRequest>>(nameof(IScraping.GetAllScrappingRequest));
        }

        public Task<CompaniesData> GetCompany(Guid companyGuid)
        {
            return SafeInvoke<CompaniesData>(nameof(ICompany.GetCompany), companyGuid);
        }

        public Task<Guid?> GetCompanyDSLID(Guid companyGuid)
        {
            return SafeInvoke<Guid?>(nameof(ICompany.GetCompanyDSLID), companyGuid);
        }

        public Task<CompaniesAndFielData> GetCompanyAndFiel(Guid companyGuid, string rfc)
        {
            return SafeInvoke<CompaniesAndFielData>(nameof(ICompany.GetCompanyAndFiel), companyGuid, rfc);
        }

        public Task<(bool, string)> GetSaciAvailabilityAsync()
        {
            // nameof here names this class's own method. On failure the tuple is default, that is
            // (false, null).
            return SafeInvoke<(bool, string)>(nameof(GetSaciAvailabilityAsync));
        }

        public Task<DownloadScrappRequest> GetScrappTodayData(Guid companyGuid, string rfc)
        {
            return SafeInvoke<DownloadScrappRequest>(nameof(IScraping.GetScrappTodayData), companyGuid, rfc);   
        }

        public Task LinkCompanyToADD(CompaniesData company, Guid? addID)
        {
            return SafeInvoke(nameof(ICompany.LinkCompanyToADD), company, addID);
        }

        public Task SaveBlackList(ADDList addItem)
        {
            return SafeInvoke(nameof(ICompany.SaveBlackList), addItem);
        }

        public Task SaveCompany(CompaniesData company)
        {
            return SafeInvoke(nameof(ICompany.SaveCompany), company);
        }

        public Task SaveScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeInvoke(nameof(IScraping.SaveScrappRequest), scrappRequest);
        }

        public Task<SelectedCompany> SelectCompanyByDSLID(Guid dslid)
        {
            return SafeInvoke<SelectedCompany>(nameof(ICompany.SelectCompanyByDSLID), dslid);
        }

        public Task<SelectedCompany> SelectCompanyByGuid(Guid guid)
        {
            return SafeInvoke<SelectedCompany>(nameof(ICompany.SelectCompanyByGuid), guid);
        }

        public Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid guid)
        {
            return SafeInvoke<SelectCompanyAndValidate>(nameof(ICompany.SelectCompanyAndValidate), guid);
        }

        public Task<bool> ToggleCompanyFavoriteStatus(Guid companyGuid)
        {
            return SafeInvoke<bool>(nameof(ICompany.ToggleCompanyFavoriteStatus), companyGuid);
        }

        public Task<string> ToggleCompanyEnable(Guid guidCompany)
        {
            return SafeInvoke<string>(nameof(ICompany.ToggleCompanyEnable), guidCompany);
        }

        public Task<ToggleCompanyDelete> ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            return SafeInvoke<ToggleCompanyDelete>(nameof(ICompany.ToggleCompanyDelete), guidCompany, companyActionData);
        }

        /// <summary>
        /// The optional fiel is still sent as an explicit null argument when omitted.
        /// </summary>
        public Task UpdateCompany(CompaniesData company, FielRow fiel = null)
        {
            return SafeInvoke(nameof(ICompany.UpdateCompany), company, fiel);
        }

        public Task UpdateScrappRequest(DownloadScrappRequest scrappRequest)
        {
            return SafeInvoke(nameof(IScraping.UpdateScrappRequest), scrappRequest);
        }

        public Task<bool> ValidateCompanyUniqueness(string rfc, string name, string currentGuid)
        {
            return SafeInvoke<bool>(nameof(ICompany.ValidateCompanyUniqueness), rfc, name, currentGuid);
        }
        #endregion

        #region Llamadas de la ventana sobre los métodos del hub
        /// <summary>
        /// Empresas del servicio (GetAllCompanies); con un RFC, sólo las de ese RFC.
        /// </summary>
        public async Task<List<CompaniesData>> GetCompanies(string rfc)
        {
            // A failed or empty hub call is replaced by an empty list, so this method never
            // returns null.
            List<CompaniesData> companies = await GetAllCompanies() ?? new List<CompaniesData>();
            // A null or empty rfc returns every company. Otherwise the match ignores case, so
            // "abc" selects companies whose RFC is "ABC". FindAll builds a new list.
            return string.IsNullOrEmpty(rfc)
                ? companies
                : companies.FindAll(c => string.Equals(c.RFC, rfc, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Desactiva la empresa que no tiene FIEL: la de la acción (JSON de CompanyActionData), o la
        /// del servicio si no viene, se guarda inactiva y sin FIEL (UpdateCompany).
        /// </summary>
        public async Task DesactiveCompanyByFielMissing(string companyActionData, Guid companyGuid)
        {
            // The company embedded in the JSON action data wins. Only when it or any step of the
            // chain is null is the hub asked by guid. Malformed JSON makes the deserializer throw,
            // and that exception is not caught here.
            CompaniesData company = Newtonsoft.Json.JsonConvert.DeserializeObject<CompanyActionData>(companyActionData)?.currentCompany?.CompanyData
                                    ?? await GetCompany(companyGuid);
            // Both sources can be null, for example when GetCompany fails and SafeInvoke returns
            // default, and then nothing is updated.
            if (company == null)
            {
                return;
            }
            company.EsActiva = false;
            company.TieneFIEL = false;
            // The FIEL argument is passed as null on purpose, together with TieneFIEL set to
            // false.
            await UpdateCompany(company, null);
        }
        #endregion

        #region Implementacion IFiel
        public Task<List<CompaniesData>> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "")
        {
            // The hub name is taken from ICompany even though this is among the IFiel members.
            return SafeInvoke<List<CompaniesData>>(nameof(ICompany.FindBlockedCompanyByDSLID), dslid, rfc);
        }

        public Task ValidateAndUpdateSchemas(Guid companyGuid)
        {
            return SafeInvoke(nameof(ICompany.ValidateAndUpdateSchemas), companyGuid);
        }

        public Task<FielRow> GetFiel(Guid companyGuid)
        {
            return SafeInvoke<FielRow>(nameof(IFiel.GetFiel), companyGuid);
        }

        public Task<List<FielRow>> GetAllFiels()
        {
            return SafeInvoke<List<FielRow>>(nameof(IFiel.GetAllFiels));
        }

        public Task SaveFiel(FielRow fiel)
        {
            return SafeInvoke(nameof(IFiel.SaveFiel), fiel);
        }

        public Task UpdateFiel(FielRow fiel)
        {
            return SafeInvoke(nameof(IFiel.UpdateFiel), fiel);
        }

        public Task DeleteFiel(FielRow fiel)
        {
            return SafeInvoke(nameof(IFiel.DeleteFiel), fiel);
        }

        public Task DeleteFiel(Guid companyGuid)
        {
            // Both DeleteFiel overloads share one member name, so this one uses its own literal
            // hub method name to reach a distinct server method.
            return SafeInvoke("DeleteFielByRfc", companyGuid);
        }

        public Task<bool> IsCertificateValid(string certData)
        {
            return SafeInvoke<bool>(nameof(IFiel.IsCertificateValid), certData);
        }

        public Task<FielStatus> GetStatusFielAsync(Guid CompanyGuid)
        {
            return SafeInvoke<FielStatus>(nameof(IFiel.GetStatusFielAsync), CompanyGuid);
        }

        public Task<bool> IsFielStatusInErrorList(FielStatus status)
        {
            return SafeInvoke<bool>(nameof(IFiel.IsFielStatusInErrorList), status);
        }

        public Task<string> GetAdditionalInformationFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays = false)
        {
            // All four values, including onlySpecificDays when left at false, are sent
            // positionally in the order the hub expects.
            return SafeInvoke<string>(nameof(IFiel.GetAdditionalInformationFielAsync), status, CompanyGuid, rfc, onlySpecificDays);
        }

        public Task<string> GetStatusFielSpanHtml(Guid CompanyGuid, string rfc)
        {
            return SafeInvoke<string>(nameof(IFiel.GetStatusFielSpanHtml), CompanyGuid, rfc);
        }

        public Task<List<Guid>> GetUnconvertedFielRFCs()
        {
            return SafeInvoke<List<Guid>>(nameof(IFiel.GetUnconvertedFielRFCs));
        }

        public Task<FielStatusDetails> GetStatusFielDetails(Guid CompanyGuid, string rfc)
        {
            return SafeInvoke<FielStatusDetails>(nameof(IFiel.GetStatusFielDetails), CompanyGuid, rfc);
        }
        #endregion

        #region Implementacion IHub
        public async Task Ping()
        {
            // A failed ping is only logged by SafeInvoke and never reaches the caller.
            await SafeInvoke(nameof(IHubCompanyService.Ping));
            // Written after every ping, whether or not the hub call succeeded.
            System.Console.WriteLine("Invoke Ping CompanyServiceProxy");
        }
        #endregion
    }
}
