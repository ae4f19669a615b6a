/*
 * Reads a service endpoint, a user name and a password from a COM component found by its class ID,
 * then checks whether that endpoint answers over HTTP. The constructor sets all three fields to
 * empty strings first. If creating the COM object or any read throws, the exception goes to the
 * exception manager, and the fields not yet read stay empty. VerificarDisponibilidadEndpoint uses
 * whatever endpoint the constructor left.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using SyvaTec.Utils;


namespace SATScrapper.Common.ConfigSACI
{
    public class ConfigurationManagementLocal
    {
        private const string VALIDATE_ADD = "/addapi/documentos/tipos/{guidempresa}";
       
        public string endpoint;
        public string name;
        public string pass;

        public ConfigurationManagementLocal()
        {
            endpoint = "";
            name = "";
            pass = "";

            try
            {
                // The class is found by CLSID and its members are called through reflection on the
                // named interface, so no compile-time COM reference is needed.
                Type classType = Type.GetTypeFromCLSID(new Guid("9E5E5FB2-219D-4ee7-AB27-E4DBED8E123E"));
                Type interfaceType = classType.GetInterface("IConfigurationManagement");
                object instance = Activator.CreateInstance(classType);

                endpoint = GetValueFromCOM(interfaceType, instance, "ConfigurationClient", "SaciClient", "SaciEndPoint");
                name = GetValueFromCOM(interfaceType, instance, "ConfigurationClient", "AddViewer", "AppUser");
                pass = GetValueFromCOM(interfaceType, instance, "ConfigurationClient", "AddViewer", "AppUserPswd");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "ConfigurationManagementLocal", "");
            }
        }

        /// <summary>
        /// Calls GetValueToString with the client, service and property keys and casts the result
        /// to string. Every "saci/" becomes "saci", so a value ending in "/saci/" comes back ending
        /// in "/saci". A null result makes Replace throw, and the constructor's catch handles that.
        /// </summary>
        private string GetValueFromCOM(Type interfaceType, object instance, string client, string service, string property)
        {
            return ((string)interfaceType.InvokeMember(
                        "GetValueToString",
                        System.Reflection.BindingFlags.InvokeMethod,
                        null,
                        instance,
                        new object[] { client, service, property }
                   ))
                   .Replace("saci/", "saci");
        }

        /// <summary>
        /// Returns true only when the repository lists at least one company with EsActiva set. It
        /// blocks on the asynchronous call through Result.
        /// </summary>
        private bool HasADDAssociations()
        {
            var hasAssociations = false;
            var companies = SyvaTec.Storage.DataRepoManager.Instance.GetAllCompanies().Result.FindAll(x => x.EsActiva);
            if (companies != null && companies.Count > 0)
                hasAssociations = companies.Where(_ => _.EsActiva).Any();

            return hasAssociations;
        }

        /// <summary>
        /// Verifica endpoint para ver si existe en nube o no
        /// </summary>       
        /// <returns></returns>
        public bool VerificarDisponibilidadEndpoint()
        {           
            bool esValido = false;
            try
            {
                using (var httpClient = new HttpClient())
                {
                    //Timeout tres minutos
                    httpClient.Timeout = TimeSpan.FromSeconds(180);
                    // The call blocks through Result and waits up to 180 seconds. Only a 2xx
                    // status sets esValido. Any other status, or any exception caught below, makes
                    // the method return false.
                    var response = httpClient.GetAsync(endpoint + "/saci").Result;
                    if (response.IsSuccessStatusCode)
                    {
                        esValido = true;
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                esValido = false;
                ExceptionManager.ManageException(ex, "VerificarDisponibilidadEndpoint-HttpRequestException", "");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "VerificarDisponibilidadEndpoint", "");
            }

            return esValido;
        }
    }
}
