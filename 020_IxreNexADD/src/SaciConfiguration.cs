/*
 * Reads the SACI endpoint and credentials from a COM component and probes that endpoint over HTTP.
 * SaciConfiguration creates a separate AppDomain and builds a SaciComProxy inside it. The proxy
 * creates the COM object by CLSID and reads three values through late-bound calls, then returns
 * them as a tuple. After copying the values, the domain is unloaded. If no endpoint came back,
 * application settings supply it instead. InitializeAsync must be awaited before the properties
 * hold loaded values, and CheckAvailabilityAsync then builds a fixed REST URL from the endpoint
 * and sends one GET.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IxreNex.Common;

namespace IxreNex.ADD
{
    public class SaciConfiguration
    {
        /// <summary>
        /// The setters are private, so only GetSaciAsync and CheckAvailabilityAsync change these
        /// values after construction.
        /// </summary>
        public bool IsSaciInstalled { get; private set; }
        public string Endpoint { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }

        public SaciConfiguration() {
            // Default values - will be loaded asynchronously
            IsSaciInstalled = false;
            Endpoint = "";
            User = "";
            Password = "";
        }

        public async Task InitializeAsync()
        {
            await GetSaciAsync();
        }

        private async Task GetSaciAsync()
        {
            // Load SACI configuration in separate AppDomain for COM isolation
            AppDomain saciDomain = null;

            try
            {
                // ApplicationBase points at this program's directory so the new domain can load
                // this assembly for CreateInstanceAndUnwrap below.
                saciDomain = AppDomain.CreateDomain("SaciComDomain",
                    null,
                    new AppDomainSetup
                    {
                        ApplicationBase = AppDomain.CurrentDomain.BaseDirectory
                    });

                // SaciComProxy derives from MarshalByRefObject, so this returns a proxy and
                // LoadConfiguration executes inside saciDomain; only its returned values cross
                // back.
                var saciProxy = (SaciComProxy)saciDomain.CreateInstanceAndUnwrap(
                    typeof(SaciComProxy).Assembly.FullName,
                    typeof(SaciComProxy).FullName);

                var config = saciProxy.LoadConfiguration();

                Endpoint = config.endpoint;
                User = config.user;
                Password = config.password;
                IsSaciInstalled = config.isInstalled;
            }
            catch (Exception ex)
            {
                // Log error and set defaults
                ExceptionManager.ManageException(ex, "SaciConfiguration", "");
                // The reset leaves Endpoint empty, so the settings fallback after the finally
                // block still runs when loading fails.
                Endpoint = "";
                User = "";
                Password = "";
                IsSaciInstalled = false;
            }
            finally
            {
                // Unload the AppDomain to release COM objects
                if (saciDomain != null)
                {
                    // Unloading happens in finally, so the domain is released on both the success
                    // and the failure path.
                    AppDomain.Unload(saciDomain);
                }
            }

            // Sin la configuración COM de SACI en este equipo, la dirección y las credenciales
            // vienen de la configuración del programa (SaciEndpoint, SaciUser, SaciPassword); como
            // con COM, SACI cuenta como instalado cuando hay dirección.
            if (string.IsNullOrEmpty(Endpoint))
            {
                // User and Password are replaced here even when COM returned them non-empty,
                // because only an empty Endpoint triggers this branch.
                Endpoint = System.Configuration.ConfigurationManager.AppSettings["SaciEndpoint"] ?? "";
                User = System.Configuration.ConfigurationManager.AppSettings["SaciUser"] ?? "";
                Password = System.Configuration.ConfigurationManager.AppSettings["SaciPassword"] ?? "";
                IsSaciInstalled = !string.IsNullOrEmpty(Endpoint);
            }
        }

        // Verificar disponibilidad rápida del endpoint
        public async Task<(bool isInstalled, bool isActive, string endpoint)> CheckAvailabilityAsync(string endpoint)
        {
            try
            {
                // The argument is used only when no endpoint is loaded yet, and it is then stored
                // for later calls; otherwise the loaded endpoint takes precedence.
                if (string.IsNullOrEmpty(Endpoint) && !string.IsNullOrEmpty(endpoint))
                    Endpoint = endpoint;

                // Probar conectividad con URL por defecto simple
                string testUrl = Endpoint.TrimEnd(new char[] { '/' });
                if (!testUrl.EndsWith("/saci", StringComparison.OrdinalIgnoreCase))
                    testUrl += "/saci";
                testUrl += "/storageRestServices/addapi/";
                
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(180); // 180 segundos timeout
                    Console.WriteLine("[ADD_DIAG] CheckAvailabilityAsync GET " + testUrl);
                    var response = await httpClient.GetAsync(testUrl);
                    
                    Console.WriteLine("[ADD_DIAG] Response: " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    // Any status code, including 404 or 500, counts as active; only an exception
                    // such as a network failure or the 180-second timeout yields false.
                    // IsSaciInstalled is not recomputed after an endpoint is adopted from the
                    // argument.
                    return (IsSaciInstalled, true, Endpoint); // Siempre responde (HTML presente)
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ADD_DIAG] EXCEPTION: " + ex.GetType().Name + ": " + ex.Message);
                return (IsSaciInstalled, false, Endpoint);
            }
        }
    }
    
    public class SaciComProxy : MarshalByRefObject
    {
        public (string endpoint, string user, string password, bool isInstalled) LoadConfiguration()
        {
            object configurationManagement = null;
            string endpoint = string.Empty;
            string user = string.Empty;
            string password = string.Empty;
            bool isInstalled = false;

            try
            {
                // Crear instancia COM en AppDomain aislado para SACI
                // COM existe sólo en Windows; en otro sistema Mono da un tipo para cualquier CLSID y
                // crearlo termina el proceso, así que allí SACI cuenta como no registrado.
                Type comType = Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? Type.GetTypeFromCLSID(new Guid("9E5E5FB2-219D-4ee7-AB27-E4DBED8E123E"))
                    : null;
                
                // On platforms other than Windows NT, comType is null here, so the method reports
                // not installed without touching COM.
                if (comType == null)
                {
                    return (endpoint, user, password, false);
                }

                // If creation fails, the catch below returns not installed, and finally still runs
                // with configurationManagement null.
                configurationManagement = Activator.CreateInstance(comType);
                Type interfaceType = comType.GetInterface("IConfigurationManagement");
                
                // If the interface is not found, all three values stay empty and isInstalled stays
                // false.
                if (interfaceType != null && configurationManagement != null)
                {
                    // Obtener el endpoint de SACI
                    endpoint = GetValueFromCOM(interfaceType, configurationManagement, 
                        "ConfigurationClient", "SaciClient", "SaciEndPoint");
                    
                    // Obtener credenciales de SACI
                    user = GetValueFromCOM(interfaceType, configurationManagement, 
                        "ConfigurationClient", "AddViewer", "AppUser");
                    
                    password = GetValueFromCOM(interfaceType, configurationManagement, 
                        "ConfigurationClient", "AddViewer", "AppUserPswd");

                    isInstalled = !string.IsNullOrEmpty(endpoint);
                }

                return (endpoint, user, password, isInstalled);
            }
            catch
            {
                // Values read before the failure are returned, but isInstalled is forced to false.
                return (endpoint, user, password, false);
            }
            finally
            {
                // Liberación EXPLÍCITA del objeto COM
                if (configurationManagement != null)
                {
                    if (Marshal.IsComObject(configurationManagement))
                    {
                        // FinalReleaseComObject drops every runtime-callable-wrapper reference at
                        // once. The collection and finalizer wait that follow run any remaining
                        // finalizers before the caller unloads the domain.
                        Marshal.FinalReleaseComObject(configurationManagement);
                    }
                    configurationManagement = null;
                    
                    // Forzar recolección de basura para liberar señal completamente
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        private string GetValueFromCOM(Type interfaceType, object instance, string client, string service, string property)
        {
            try
            {
                // This makes a late-bound call to GetValueToString(client, service, property). A
                // null result becomes "", and any exception also yields "", so one missing value
                // does not stop the other reads.
                return (string)interfaceType.InvokeMember(
                    "GetValueToString", 
                    System.Reflection.BindingFlags.InvokeMethod, 
                    null, 
                    instance, 
                    new object[] { client, service, property }) ?? "";
            }
            catch
            {
                return "";
            }
        }
    }
}
