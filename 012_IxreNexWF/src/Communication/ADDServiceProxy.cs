/*
 * Exposes an ADD service contract on the client by forwarding each call, by hub method name, to a
 * SignalR hub through the injected proxy and connection. Every public method goes through
 * SafeInvoke, which first restarts the connection if needed and then invokes the hub method. Any
 * failure is logged and turned into a default result. The typed methods then replace a null result
 * with an empty object or list.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Logger;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage.Data;
using System.Reflection;
using System.Windows.Forms;
using IxreNex.Abstractions.Connect;

namespace IxreNex.WF.Communication
{
    public class ADDServiceProxy : IHubADDService
    {
        private readonly Form _owner;
        private readonly IHubProxy _hubProxy;
        private readonly HubConnection _connection;

        public ADDServiceProxy(Form ownerForm, HubConnection connection, IHubProxy hubProxy)
        {
            _owner = ownerForm;
            _connection = connection;
            _hubProxy = hubProxy;
        }

        /// <summary>
        /// Starts the connection only while it is not connected, returning after the first
        /// successful Start. Each failed attempt waits delayMs, so with the defaults five failures
        /// cost about ten seconds before throwing. If the connection is already connected, the loop
        /// is skipped and nothing is thrown.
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
                    return;
                }
                catch (Exception)
                {
                    // El intento de reconexión fallará y se reintentará en el siguiente ciclo o se lanzará una excepción.
                    await Task.Delay(delayMs);
                }
            }

            if (_connection.State != ConnectionState.Connected)
            {
                throw new InvalidOperationException("No se pudo reconectar al servidor SignalR.");
            }
        }

        /// <summary>
        /// Catches failures from both reconnection and invocation, including the
        /// InvalidOperationException above, so callers never see an exception. They get default(T)
        /// instead, which is null for reference types.
        /// </summary>
        private async Task<T> SafeInvoke<T>(string method, params object[] args)
        {
            try
            {
                await EnsureConnectedAsync();

                var result = await _hubProxy.Invoke<T>(method, args);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, $"Error en Invoke '{method}': {ex.Message}", MethodBase.GetCurrentMethod(), ex);
                return default(T);
            }
        }

        /// <summary>
        /// Same flow as the generic overload but with no result, so a failed call is only visible
        /// in the log.
        /// </summary>
        private async Task SafeInvoke(string method, params object[] args)
        {
            try
            {
                await EnsureConnectedAsync();

                await _hubProxy.Invoke(method, args);
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, $"Error en Invoke '{method}': {ex.Message}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        public async Task<AddCompanyresponse> CreateCompanyInADD(CompaniesData company)
        {
            // A failed call and a null reply from the hub both end up as a fresh empty response,
            // so callers cannot tell them apart.
            return await SafeInvoke<AddCompanyresponse>("CreateCompanyInADD", company) ?? new AddCompanyresponse();
        }
        public async Task<Company> GetCompanyInfo(Guid guidCompany)
        {
            return await SafeInvoke<Company>("GetCompanyInfo", guidCompany) ?? new Company();
        }

        public async Task<List<Company>> GetCompanies(string RFC)
        {
            return await SafeInvoke<List<Company>>("GetCompanies", RFC) ?? new List<Company>();
        }

        public async Task<List<Company>> GetCompanies()
        {
            return await SafeInvoke<List<Company>>("GetCompanies") ?? new List<Company>();
        }

        public async Task<List<Company>> GetAddCompanyList(string rfc)
        {
            return await SafeInvoke<List<Company>>("GetAddCompanyList", rfc) ?? new List<Company>();
        }

        public async Task<SaciAvailabilityResult> GetSaciAvailabilityAsync()
        {
            // The fallback reports SACI as not installed and inactive with an empty endpoint, so
            // any failure reads as unavailability.
            return await SafeInvoke<SaciAvailabilityResult>("GetSaciAvailabilityAsync") ??
                   new SaciAvailabilityResult
                   {
                       IsSaciInstalled = false,
                       IsActive = false,
                       Endpoint = string.Empty
                   };
        }

        public Task StartMigrationToCompanies(Guid? Guidempresa)
        {
            // Returns the SafeInvoke task directly. Awaiting it waits for the hub call, and errors
            // are logged rather than thrown.
            return SafeInvoke("StartMigrationToCompanies", Guidempresa);
        }
    }
}
