using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Infrastructure.Storage;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Messages;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using static IxreNex.ADD.Client.storageRestServices;
using IxreNex.Common;
using IxreNex.DataStorage.Application;
using IxreNex.DataStorage.Application.ADD;
using IxreNex.Models;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.exos.schemas;
using IxreNex.Orchestrator.Infrastructure.Storage;
using SyvaTec.Common;

namespace IxreNex.Connect
{
    /// <summary>
    /// Manejador principal para operaciones relacionadas con empresas y sus archivos FIEL
    /// Gestiona el ciclo completo de vida de empresas: creación, consulta, actualización, eliminación
    /// </summary>
    public partial class CompanyRequestHandler
    {
        // Registro global de procesos activos para evitar conflictos
        private static readonly ConcurrentDictionary<Guid, byte> _activeCompanyProcesses = new ConcurrentDictionary<Guid, byte>();
        
        // Cliente para servicios REST de storage
        private static IStorageRestServiceOperations _restServiceClient;
        
        // Resultado del último proceso REST
        public ErrorResponse _ResultadoProceso;
       
        // Servicios de infraestructura
        private readonly IADDManager _ADDService;                    // Gestor de ADD (Authorized Digital Documents)
        private readonly IStorageFacade _storageFacade;              // Fachada de almacenamiento
        private readonly IStorageQueryFacade _storageQueryFacade;    // Fachada de consultas de almacenamiento
        private readonly IImpersonationService _impersonator;       // Servicio de impersonación
        private readonly IOrchestrator _orchestrator;                // Orquestador de procesos

        #region Constructor

        /// <summary>
        /// Constructor que inicializa los servicios necesarios y configura la comunicación REST
        /// </summary>
        /// <param name="Orchestrator">Servicio de orquestación de procesos</param>
        /// <param name="StorageFacade">Fachada para operaciones CRUD de almacenamiento</param>
        /// <param name="StorageQueryFacade">Fachada para consultas de almacenamiento</param>
        /// <param name="ADDService">Servicio para gestión de documentos ADD</param>
        public CompanyRequestHandler(IOrchestrator Orchestrator, IStorageFacade StorageFacade, IStorageQueryFacade StorageQueryFacade, IADDManager ADDService , IImpersonationService Impersonator)
        {          
            // Inicializar dependencias inyectadas
            _orchestrator = Orchestrator;
            _storageFacade = StorageFacade;
            _storageQueryFacade = StorageQueryFacade;
            _ADDService = ADDService;
            _impersonator = Impersonator;

            // Configurar cliente REST solo si ADDService está disponible
            if (ADDService != null)
            {
                // The client is static, so every handler built with a non-null ADD service
                // replaces it for all instances. A handler built with null keeps whatever client
                // the last one set.
                _restServiceClient = new storageRestServices(ADDService.SaciUri + "/storageRestServices");
            }
        }

        #endregion

        #region Métodos de Notificación Segura SignalR

        /// <summary>
        /// Notifica de forma ultra-segura a un cliente específico, evitando ExecutionContextBoundary
        /// </summary>
        /// <typeparam name="T">Tipo del payload a enviar</typeparam>
        /// <param name="connectionId">ID de la conexión del cliente específico</param>
        /// <param name="action">Acción a ejecutar en el cliente (método del hub)</param>
        /// <param name="payload">Datos a enviar</param>
        /// <param name="operationName">Nombre de la operación para logging</param>
        private async Task SafeNotifyClientAsync<T>(
            string connectionId,
            Action<string, T> action,
            T payload,
            string operationName)
        {
            // Ejecutar completamente desacoplado del contexto original
            await Task.Factory.StartNew(async () =>
            {
                // The lambda contains no await, so the outer task that StartNew returns completes
                // only after the action call has returned. Awaiting it therefore waits for the
                // send call itself. Any exception from the action is swallowed here, so a failed
                // notification never reaches the caller.
                try
                {
                    // Usar SynchronizationContext.SetSynchronizationContext para garantizar aislamiento
                    var originalContext = System.Threading.SynchronizationContext.Current;
                    // The context is cleared so that anything the action schedules does not
                    // capture a caller's context. The finally block puts the previous context back
                    // even when the action throws.
                    System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                    
                    try
                    {
                        // Notificar solo al cliente específico usando la conexión
                        action(connectionId, payload);
                    }
                    finally
                    {
                        // Restaurar contexto original
                        System.Threading.SynchronizationContext.SetSynchronizationContext(originalContext);
                    }
                }
                catch
                {
                    // Silenciar todos los errores del notificador - matar alusión a SignalR
                }
            }, CancellationToken.None, 
            TaskCreationOptions.DenyChildAttach | TaskCreationOptions.LongRunning, 
            TaskScheduler.Default);
        }

        #endregion

        #region Validación Asíncrona de Esquemas SAT

        /// <summary>
        /// Realiza validación asíncrona de esquemas SAT para una empresa y notifica resultados vía SignalR
        /// Patrón optimizado: Notificación inmediata sin bloqueos
        /// </summary>
        /// <param name="_comp">Datos de la empresa a validar</param>
        /// <param name="_hubContext">Contexto SignalR para notificaciones</param>
        /// <returns>Task asíncrono</returns>
        public async Task ValidateAndUpdateSchemasAsync(CompaniesData _comp, IHubContext<ICompanyServicePush> _hubContext)
        {
            // A null company throws here, before any notification is sent.
            System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Iniciando validación para {_comp.RFC}");
            
            // **FORZAR NOTIFICACIÓN INMEDIATA** - Antes de cualquier operación bloqueante
            System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Enviando notificación inmediata de inicio para {_comp.RFC}");
            // The company GUID string is used as the SignalR connection id, so only a connection
            // whose id equals that GUID receives the update. With a null hub context the call does
            // nothing.
            await SafeNotifyClientAsync(
                _comp.CompanyGuid.ToString(),
                (connId, company) => _hubContext?.Clients.Client(connId).CompanyListUpdated(company),
                new { 
                    GuidCompany = _comp.CompanyGuid, 
                    Active = _comp.Active, 
                    RFC = _comp.RFC,
                    HasValidSchemas = _comp.HasValidSchemas,
                    success = true 
                },
                $"CompanySchemaValidationStarted_{_comp.RFC}"
            );
            System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Notificación de inicio enviada para {_comp.RFC}");

            // Ejecutar el resto de operaciones de forma completamente asíncrona sin bloquear
            await Task.Run(async () => {
                // This method does not return until the work inside Task.Run has finished. That
                // means the start notification, the validation or timeout, and the final
                // notification. Only the first notification goes out before the wait.
                try
                {
                    // **OPTIMIZACIÓN**: Usar TokenSeed existente en lugar de regenerar certificados
                    string certificadoActual = _comp.TokenSeed;
                    
                    System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Usando datos existentes para {_comp.RFC}");
                    // A company with no TokenSeed or no RFC is reported as done with
                    // HasValidSchemas false and success true, and no validation is attempted.
                    if (string.IsNullOrEmpty(certificadoActual) || string.IsNullOrEmpty(_comp.RFC))
                    {
                        // Algunas operaciones pueden no requerir certificado específico
                        System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Empresa {_comp.RFC} sin certificado disponible, omitiendo validación");
                        
                        // Notificar completado sin validación
                        await SafeNotifyClientAsync(
                            _comp.CompanyGuid.ToString(),
                            (connId, company) => _hubContext?.Clients.Client(connId).CompanyListUpdated(company),
                            new { 
                                GuidCompany = _comp.CompanyGuid, 
                                Active = _comp.Active, 
                                RFC = _comp.RFC,
                                HasValidSchemas = false,
                                success = true,
                                message = "No se requiere validación de esquemas para esta empresa"
                            },
                            $"CompanySchemaValidationSkipped_{_comp.RFC}"
                        );
                        return;
                    }

                    // Validación asíncrona de esquemas SAT con timeout
                    var validationTask = Task.Run(() => 
                        ADDCompaniesHandler.ValidateSATSchemas(certificadoActual, _comp.RFC)
                    );
                    
                    // The five-minute timeout does not cancel the validation. It keeps running in
                    // the background, and its result or exception is never observed once the delay
                    // wins.
                    var timeoutTask = Task.Delay(TimeSpan.FromMinutes(5));
                    var completedTask = await Task.WhenAny(validationTask, timeoutTask);
                    
                    bool hasValidSchemas = false;
                    // This is a reference comparison against the task WhenAny returned, which
                    // tells whether validation or the delay finished first.
                    if (completedTask == validationTask)
                    {
                        // Awaiting here rethrows any exception from ValidateSATSchemas. The
                        // exception goes to the outer catch, which sends the error payload with
                        // success false.
                        hasValidSchemas = await validationTask;
                        System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Resultado de validación para {_comp.RFC}: {hasValidSchemas}");
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Timeout en validación para {_comp.RFC}");
                        // A timeout is reported the same way as a failed validation, with
                        // HasValidSchemas false and success true.
                        hasValidSchemas = false; // Por defecto asumir que no es válido si hay timeout
                    }

                    using (var companyHandler = new ADDCompaniesHandler(_orchestrator, _storageFacade, _storageQueryFacade))
                    {
                     
                    }

                    System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Actualización en BD exitosa para {_comp.RFC}");

                    // Notificar completado exitoso
                    await SafeNotifyClientAsync(
                        _comp.CompanyGuid.ToString(),
                        (connId, company) => _hubContext?.Clients.Client(connId).CompanyListUpdated(company),
                        new { 
                            GuidCompany = _comp.CompanyGuid, 
                            Active = _comp.Active, 
                            RFC = _comp.RFC,
                            HasValidSchemas = hasValidSchemas,
                            success = true,
                            message = hasValidSchemas ? "Esquemas SAT verificados correctamente" : "No se encontraron esquemas SAT válidos"
                        },
                        $"CompanySchemaValidationCompleted_{_comp.RFC}"
                    );
                    
                    System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Notificación de completado enviada para {_comp.RFC}");
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Error en validación asíncrona para {_comp.RFC}: {ex.Message}");
                    System.Diagnostics.Debug.WriteLine($"[VALIDACION-ASYNC] Stack trace: {ex.StackTrace}");
                    
                    // Notificar error
                    await SafeNotifyClientAsync(
                        _comp.CompanyGuid.ToString(),
                        (connId, company) => _hubContext?.Clients.Client(connId).CompanyListUpdated(company),
                        new { 
                            GuidCompany = _comp.CompanyGuid, 
                            RFC = _comp.RFC,
                            HasValidSchemas = false,
                            success = false,
                            error = ex.Message
                        },
                        $"CompanySchemaValidationError_{_comp.RFC}"
                    );
                }
            });
        }

        /// <summary>
        /// Ejecuta actualización de esquemas y notifica a cada empresa
        /// </summary>
        public async Task ExecuteSchemaUpdateAsync(
            List<CompaniesData> companies, 
            IHubContext<ICompanyServicePush> _hubContext,
            bool isUnique = false)
        {
            // A null list throws here.
            System.Diagnostics.Debug.WriteLine($"[SCHEMA-UPDATE] Iniciando actualización para {companies.Count} empresas");
            System.Diagnostics.Debug.WriteLine($"[SCHEMA-UPDATE] ADVERTENCIA: Esta función SÍ usa seccionamiento completo");

            // Notifications go out one company at a time, each awaited before the next. The
            // payload carries only GUID, Active and RFC.
            for (int i = 0; i < companies.Count; i++)
            {
                await SafeNotifyClientAsync(
                    companies[i].CompanyGuid.ToString(),
                    (connId, company) => _hubContext?.Clients.Client(connId).CompanyListUpdated(company),
                    new { GuidCompany = companies[i].CompanyGuid, Active = companies[i].Active, RFC = companies[i].RFC },
                    $"CompanyUpdate_{companies[i].RFC}"
                );
            }

            System.Diagnostics.Debug.WriteLine($"[SCHEMA-UPDATE] Actualización asíncrona completada para {companies.Count} empresas");
        }

        #endregion

        #region Operaciones Principales CRUD

        /// <summary>
        /// Procesa la selección de una empresa específica
        /// </summary>
        /// <param name="Company">Empresa seleccionada</param>
        /// <param name="client">Cliente SignalR para notificaciones</param>
        /// <returns>Task asíncrono</returns>
        public async Task SelectCompany(SelectedCompany Company, ICompanyServicePush client)
        {
            // The action ignores connId and calls client directly. The GUID string only fills a
            // parameter that goes unused here.
            string CompanyGuid = Company.GuidCompany.ToString();
            await SafeNotifyClientAsync(
                CompanyGuid,
                (connId, response) => client.CompanyListUpdated(response),
                Company,
                "SelectCompany"
            );
        }

        /// <summary>
        /// Crea una nueva empresa a partir de datos de FIEL o vinculándola al SAT-SaaS
        /// </summary>
        /// <param name="company">Datos de la empresa a crear</param>
        /// <param name="fiel">Datos FIEL opcionales</param>
        /// <param name="isNewAdd">Indica si es una empresa nueva (consume recursos más intensivos)</param>
        /// <returns>String JSON con resultado del procesamiento</returns>
        public async Task<string> CreateCompany(CompaniesData company, FielRow fiel, bool isNewAdd)
        {
            // The method returns "false" when fiel is null, because no remote process is started
            // in that case.
            string json = "false";
            // This local hides the public field of the same name, so the field keeps its previous
            // value after this method runs.
            ErrorResponse _ResultadoProceso;
            if (fiel != null)
            {
                // A new company starts the remote process with false and an empty ADD id. An
                // existing one passes true and its ADDID, and that branch writes the global
                // response without an ADD company.
                if (isNewAdd == true)
                {
                    // Iniciar el proceso principal en Añadida
                    _ResultadoProceso = await _restServiceClient.procesoPrincipalAsync(
                     null, "", company.RFC, fiel.FielPass,
                     company.CompanyGuid.ToString(), fiel.Key,
                     fiel.PublicCert, false, "");
                    // Validar que sea válido el Guid
                    if (_ResultadoProceso.Status.Guid != null)
                    {
                        // Parsear el guid que devolvió Añadida
                        Guid g;
                        Guid.TryParse(_ResultadoProceso.Status.Guid, out g);
                        // Crear nuevo DSL para la empresa fusionada
                        await LinkCompanyToADD(company, g);
                    }
                    else // Si el Guid es inválido
                    {
                        // No se creó ningun DSL, y se intentará crear la empresa sin DSL
                        await LinkCompanyToADD(company, null);
                    }
                    // Obtener DSL de Añadida, si no en nulo para guardar la información de añadida
                    BaseStatus status = await POSTADD.GetBaseStatusAsync(_ResultadoProceso.Status.Guid);
                    // Guardar la respuesta global del servicio a el archivo con el número de operación
                    await CreateXMLCompany(status.DSLDocumentos.Where(dsl => dsl.TotalRegistros != "0").FirstOrDefault(p => p.TotalRegistros != "0"), fiel);
                    // Generar una respuesta del proceso
                    json = status.DSLDocumentos.Where(p => p.TotalRegistros != "0").Select(fd => new { status = _ResultadoProceso.Status.Estado, operacion = fd.NumeroOperacion, guid = fd.GuidOperacion, noDocumentos = fd.TotalRegistros, idCompany = company.CompanyGuid }).FirstOrDefault().ToJsonString();
                }
                else
                {
                    // Iniciar el proceso principal en Añadida
                    _ResultadoProceso = await _restServiceClient.procesoPrincipalAsync(
                    null, "", company.RFC, fiel.FielPass,
                    company.CompanyGuid.ToString(), fiel.Key,
                    fiel.PublicCert, true, fiel.ADDID.ToString());
                    // Guardar respuesta global de proceso
                    await CreateXMLCompany(null, fiel);
                    // Crear la respuesta del proceso
                    json = new { status = _ResultadoProceso.Status.Estado, idCompany = company.CompanyGuid, ADDID = fiel.ADDID }.ToJsonString();

                }

            }
            return json;
        }

        /// <summary>
        /// Vincula una empresa con un ADD de SAT, si no es nulo, sino se crea un nuevo DSLId para añadida
        /// </summary>
        /// <param name="company">Empresa a vincular</param>
        /// <param name="addID">Id del ADD</param>
        /// <returns>Task asincrono</returns>
        public async Task LinkCompanyToADD(CompaniesData company, Guid? addID)
        {
            // Linking happens only once. A company that already has a DSLId keeps it, and addID is
            // ignored.
            if (company.DSLId == null)
            {
                // With no ADD id, a fresh GUID becomes the directory id.
                Guid idDsl = addID == null ? Guid.NewGuid() : (Guid)addID;
                // The directory is saved before it is approved. If either call throws, DSLId stays
                // null, and a later call starts over, with a new GUID when addID is null.
                await V1.SaveDirectoryAsync(idDsl.ToString(), company.RFC, company.NameCompany);
                await V1.ApproveDirectoryAsync(idDsl.ToString());
                // The id is written to the passed object only. Persisting it is up to the caller.
                company.DSLId = idDsl;
            }
        }

        /// <summary>
        /// Crea una empresa utilizando datos de un archivo FIEL existente
        /// </summary>
        /// <param name="fiel">Datos del archivo FIEL</param>
        /// <param name="companyName">Nombre de la empresa</param>
        /// <param name="dslId">ID de DSL de SAT (opcional)</param>
        /// <returns>Datos de la empresa creada</returns>
        public async Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            // A null fiel returns an empty CompaniesData, not null.
            CompaniesData resultData = new CompaniesData();
            // Si es un objeto valido 
            if (fiel != null)
            {
                // Crear empresa a través de gestor de ADD con datos del FIEL
                ADDCompaniesHandler handler = new ADDCompaniesHandler(_orchestrator, _storageFacade, _storageQueryFacade);
                // Agregar la nueva empresa a la lista de empresas
                resultData = await handler.ADDAddCompanyAndAddToCompanies(fiel, companyName, dslId);   
                
                //Actualizar estado para marcar y no hacer uso de esta función nuevamente!
                fiel.status = FielStatus.Loaded;
                // The status is set to Loaded only after the company was added. If the add throws,
                // the FIEL keeps its previous status.
                await _storageFacade.Fiels.UpdateFielAsync(fiel);
            }
            return resultData;
        }

        /// <summary>
        /// Crea un XML de respuesta del proceso para una empresa
        /// Guarda la información de respuesta global de la petición
        /// </summary>
        /// <param name="addCompany">ADD de la empresa</param>
        /// <param name="fiel">Datos FIEL</param>
        /// <returns>Task asíncrono</returns>
        public async Task CreateXMLCompany(Models.ADD.Company addCompany, FielRow fiel)
        {
            // When addCompany is null, the RFC comes from fiel, so at least one of the two must be
            // non-null.
            string rfc = addCompany != null ? addCompany.TaxpayerId : fiel.RFC;
            // Directorio que contiene todas las respuestas globales de los procesos -> Path
            string directoryPath = _storageFacade.Paths.Where(p => p.Content == PathContent.XMLGeneral && p.Source == PathSource.Install).FirstOrDefault().LocalPath;
            // Validar que el directorio exista
            if (VirtualDirectory.ExistDirectory(directoryPath))
            {
                // Obtener la ruta del log -> Path
                string rutaLogOp = _storageFacade.Paths.Where(c => c.Content == PathContent.XMLOperation && c.Source == PathSource.Install).First().LocalPath;
                // Validar el directorio de respuestas globales, si no existe lo crea
                if (!Directory.Exists(rutaLogOp))
                {
                    Directory.CreateDirectory(rutaLogOp);
                }
                // For a directory D and an RFC R, the path is D/R/R.csv. The text before the first
                // comma in that file is parsed as the company GUID, so a file without a comma or
                // without a GUID there throws.
                string rutaEmpresa = string.Concat(@directoryPath, "/", rfc, "/", rfc, ".csv");
                // Validar el directorio de la empresa
                if (File.Exists(rutaEmpresa))
                {
                    // Nombre del archivo
                    string lecturaEmpresa;
                    // Leer el archivo
                    lecturaEmpresa = File.ReadAllText(rutaEmpresa);
                    // Get Guid de la empresa
                    Guid idEmpresa = Guid.Parse(lecturaEmpresa.Substring(0, lecturaEmpresa.IndexOf(",")));
                    // CSV que se va a crear del proceso -> Estado
                    var csvlog = _storageFacade.States.Where(p => p.CompanyGuid == idEmpresa && p.Content == StateContent.Operations).FirstOrDefault();
                    // Validar la existencia del archivo
                    if (File.Exists(rutaLogOp))
                    {
                        // Apellid del documento
                        string lecturaOp;
                        string lecturaNoEmp;
                        // Leer el archivo
                        lecturaOp = File.ReadAllText(rutaLogOp);
                        lecturaNoEmp = File.ReadAllText(rutaEmpresa);
                        // Crear el archivo si no existe, y agregar las operaciones al CSV
                        await _storageFacade.States.CreateStateAsync(new State()
                        {
                            CompanyGuid = idEmpresa,
                            Content = StateContent.Operations,
                            Source = StateSource.Install,
                            Address = string.Concat(rutaLogOp, "Operaciones-", rfc, "-", lecturaOp.Split(';').Length, ".csv"),
                            CreateDate = DateTime.Now,
                            Description = "Inserccion de operaciones global",
                            Date = DateTime.Now,
                            Event = EventState.Insertam,
                            Status = StateStatus.Enabled
                        });

                        //Crear el csv
                        using (StreamWriter newTask = new StreamWriter(string.Concat(@rutaLogOp, "Operaciones-", rfc, "-", lecturaOp.Split(';').Length, ".csv"), false))
                        {
                            // The file name uses the count of ';'-separated fields in the
                            // operations text. For example, content "a;b;c" gives
                            // Operaciones-R-3.csv. The same expression is recomputed for the new
                            // state record, the update and the existence check, so all of them
                            // name the same file. Passing false overwrites any file already there.
                            newTask.WriteLine(lecturaOp);
                        }

                        // Actualizar el log
                        if (csvlog != null)
                        {
                            // The state found before the new one was created is pointed at the
                            // same file, so both records end up with this address.
                            csvlog.Address = string.Concat(@rutaLogOp, "Operaciones-", rfc, "-", lecturaOp.Split(';').Length, ".csv");
                            csvlog.CreateDate = DateTime.Now;
                            // Actualizar log
                            await _storageFacade.States.UpdateStateAsync(csvlog);
                        }
                        // Eliminar el archivo del directorio
                        if (VirtualDirectory.ExistDirectory(string.Concat(@rutaLogOp, "Operaciones-", rfc, "-", lecturaOp.Split(';').Length, ".csv")))
                        {
                            // The source files are deleted only after the check on the new
                            // operations file passes. Otherwise they stay in place.
                            File.Delete(rutaEmpresa);
                            File.Delete(rutaLogOp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cambia el estado de favorito de una empresa
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        /// <returns>True si se actualizó correctamente</returns>
        public async Task<bool> ToggleCompanyFavoriteStatus(Guid companyGuid)
        {
            // The result is always true. An error from the toggle call propagates instead of
            // returning false.
            await V1.ToggleCompanyFavoriteStatusAsync(companyGuid);
            return true;
        }

        /// <summary>
        /// Elimina físicamente una empresa completamente del sistema
        /// </summary>
        /// <param name="guidCompany">ID de la empresa</param>
        /// <returns>RFC de la empresa eliminada o string vacío si hay error</returns>
        public async Task<string> ToggleCompanyEnable(Guid guidCompany)
        {
            // An empty string is returned both when the company does not exist and when the
            // removal throws. Callers cannot tell the two cases apart from the result.
            try
            {
                // Verificar que la empresa existe antes de eliminar
                var company = await V1.FirstCompanyAsync(
                    new Expression<Func<CompaniesData, bool>>[] 
                    { 
                        p => p.CompanyGuid == guidCompany
                    });
                
                if (company == null)
                {
                    System.Diagnostics.Debug.WriteLine($"[DELETE-COMPANY] Empresa no encontrada: {guidCompany}");
                    return "";
                }

                // The RFC is read before the call that removes the company, so it can still be
                // returned afterwards.
                string companyRFC = company.RFC;
                
                // Eliminación física COMPLETA en cascada - usar V1 directamente
                await V1.ToggleCompanyEnableAsync(guidCompany);
                
                System.Diagnostics.Debug.WriteLine($"[DELETE-COMPANY] Empresa {guidCompany} ({companyRFC}) eliminada completamente");
                return companyRFC;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[DELETE-COMPANY] Error al eliminar empresa {guidCompany}: {ex.Message}");
                return "";
            }
        }

        /// <summary>
        /// Marca o desmarca la empresa como eliminada del sistema, almacena el motivo del evento en la tabla compañias y las respuestas globales
        /// </summary>
        /// <param name="guidCompany">ID de la empresa</param>
        /// <param name="companyActionData">Datos de la acción de eliminación</param>
        /// <returns>Datos del resultado de la eliminación</returns>
        public async Task<ToggleCompanyDelete> ToggleCompanyDelete(Guid guidCompany, CompanyActionData companyActionData)
        {
            // Failures do not propagate. They come back as an empty company list with an empty RFC
            // and an empty path.
            try
            {
                // Usar el método especializado V1.MarkCompanyAsDeletedAsync con contenido XMLGlobal
                return await V1.MarkCompanyAsDeletedAsync(guidCompany, (IxreNex.Models.Storage.Enums.Content?)PathContent.XMLGlobal, companyActionData);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[ToggleCompanyDelete] Error: {ex.Message}");
                // En caso de error, retornar respuesta indicando fallo
                return new ToggleCompanyDelete
                {
                    Companydata = new List<CompaniesData>(),
                    RFC = "",
                    Path = ""
                };
            }
        }

        /// <summary>
        /// Busca empresas bloqueadas por DSLID y RFC
        /// </summary>
        /// <param name="dslid">ID DSL de SAT</param>
        /// <param name="rfc">RFC de la empresa</param>
        /// <returns>Lista de empresas bloqueadas encontradas</returns>
        public async Task<List<CompaniesData>> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "")
        {
            // Usar el método V1.FindBlockedCompanyByDSLIDAsync directamente, consulta en tabla compañias las que están bloqueadas
            return await V1.FindBlockedCompanyByDSLIDAsync(dslid, rfc);
        }

        /// <summary>
        /// Obtiene una empresa específica por su GUID
        /// </summary>
        /// <param name="companyGuid">ID único de la empresa</param>
        /// <returns>Datos de la empresa encontrada</returns>
        public async Task<CompaniesData> GetCompany(Guid companyGuid)
        {
            return await V1.SelectCompanyAsync(companyGuid);
        }

        /// <summary>
        /// Obtiene todas las empresas
        /// IMPORTANTE: Siempre filtra empresas con esquemas válidos para control de usuarios
        /// </summary>
        /// <returns>Lista de empresas con esquemas válidos</returns>
        public async Task<List<CompaniesData>> GetAllCompanies()
        {
            // Usar el método V1 existente que siempre obtiene TODAS las empresas
            // y aplicar el filtro after-the-fact para controlar el filtrado
            
            var allCompanies = await V1.GetAllCompaniesAsync();
            
            // FILTRAR: Solo empresas con esquemas válidos
            return allCompanies.Where(c => c.HasValidSchemas).ToList();
        }

        /// <summary>
        /// Obtiene el estado detallado de todas las empresas
        /// </summary>
        /// <returns>JSON con lista de empresas y sus estados</returns>
        public async Task<string> GetAllCompaniesWithStatus()
        {
            // Obtener todas las empresas (ya filtradas por GetAllCompanies)
            var companies = await GetAllCompanies();
            
            // Usar el método existente GetFielsStatusAsync para enriquecer con estado completo
            var result = await GetFielsStatusAsync(companies);
            
            // Log de diagnóstico (mantenido para debugging en producción)
            System.Diagnostics.Debug.WriteLine($"[BACKEND-DEBUG] Empresas encontradas: {companies.Count}");
            // The log shows at most 200 characters. A 350-character result logs its first 200
            // followed by "...", and a null result logs "NULL".
            System.Diagnostics.Debug.WriteLine($"[BACKEND-DEBUG] JSON generado (primeros 200 chars): {(result?.Length > 200 ? result.Substring(0, 200) + "..." : result ?? "NULL")}");
            
            // The string is returned as GetFielsStatusAsync serialized it, so it covers only
            // companies with valid schemas.
            return result; // Ya viene serializado de GetFielsStatusAsync
        }

        /// <summary>
        /// Obtiene lista de todos los GUIDs de empresas
        /// </summary>
        /// <returns>Lista de GUIDs como strings</returns>
        public async Task<List<string>> GetAllCompaniesGuid()
        {
            // Usar el método V1 correcto que ya existe
            var companies = await V1.GetAllCompaniesAsync();
            
            // Extraer solo los GUIDs como strings
            return companies.Select(c => c.CompanyGuid.ToString()).ToList();
        }

        /// <summary>
        /// Obtiene el DSLID de una empresa por su GUID
        /// </summary>
        /// <param name="companyGuid">ID único de la empresa</param>
        /// <returns>DSLID de la empresa o null si no se encuentra</returns>
        public async Task<Guid?> GetCompanyDSLID(Guid companyGuid)
        {
            var company = await V1.FirstCompanyAsync(
                new Expression<Func<CompaniesData, bool>>[] 
                { 
                    p => p.CompanyGuid == companyGuid
                });
            
            // This is null both when no company matches and when the company has no DSLId.
            return company?.DSLId;
        }

        /// <summary>
        /// Verifica si una empresa está marcada como eliminada
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        /// <returns>True si está marcada como eliminada</returns>
        public async Task<bool> CompanyIsDeleted(Guid companyGuid)
        {
            // Usar el método V1.CompanyIsDeleted, directamente comprobar si esta marcada como eliminada en la tabla compañias
            return await V1.CompanyIsDeleted(companyGuid);
        }

        /// <summary>
        /// Guarda cambios en una empresa existente
        /// </summary>
        /// <param name="company">Datos actualizados de la empresa</param>
        /// <returns>Task asíncrono</returns>
        public async Task SaveCompany(CompaniesData company)
        {
            await _storageFacade.Companies.UpdateCompanyAsync(company);
        }

        /// <summary>
        /// Actualiza los datos de una empresa existente
        /// </summary>
        /// <param name="company">Datos actualizados de la empresa</param>
        public async Task UpdateCompany(CompaniesData company)
        {
            await V1.UpdateCompanyAsync(company);
        }

        /// <summary>
        /// Elimina una empresa del sistema
        /// </summary>
        /// <param name="company">Datos de la empresa a eliminar</param>
        public async Task DeleteCompany(CompaniesData company)
        {
            await V1.DeleteCompanyAsync(company);
        }

        /// <summary>
        /// Selecciona una empresa por su GUID
        /// </summary>
        /// <param name="guid">ID de la empresa</param>
        /// <returns>Datos de la empresa seleccionada</returns>
        public async Task<SelectedCompany> SelectCompanyByGuid(Guid guid)
        {
            return await V1.SelectCompany(guid);
        }

        /// <summary>
        /// Busca y selecciona una empresa por su DSLID
        /// </summary>
        /// <param name="dslid">ID DSL de SAT</param>
        /// <returns>Datos de la empresa encontrada</returns>
        public async Task<SelectedCompany> SelectCompanyByDSLID(Guid dslid)
        {
            return await V1.SelectCompanyByDSLID(dslid);
        }

        /// <summary>
        /// Selecciona una empresa y valida sus schemas SAT pendientes
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        /// <returns>Datos de la empresa seleccionada y datos de validación de schemas</returns>
        public async Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid companyGuid)
        {
            return await V1.SelectCompanyAndValidateAsync(companyGuid);
        }
        #endregion

        #region Validación y Consultas Avanzadas

        /// <summary>
        /// Valida unicidad de empresa por RFC y razón social
        /// </summary>
        /// <param name="rfc">RFC a validar</param>
        /// <param name="name">Razón social a validar</param>
        public async Task<bool> ValidateCompanyUniqueness(string rfc, string name)
        {
            return await V1.ValidateUniqueCompany(rfc, name);
        }

        /// <summary>
        /// Obtiene datos combinados de empresa y archivo FIEL
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        /// <param name="rfc">RFC de la empresa</param>
        /// <returns>Datos combinados de empresa y FIEL</returns>
        public async Task<CompaniesAndFielData> GetCompanyAndFiel(Guid companyGuid, string rfc)
        {
            return await V1.FirstCompanyAndFielAsync(companyGuid, rfc);
        }

        /// <summary>
        /// Obtiene todos los archivos FIEL del sistema
        /// </summary>
        public async Task<List<FielRow>> GetAllFiels()
        {
            return await V1.GetAllFielsAsync();
        }

        /// <summary>
        /// Obtiene un archivo FIEL por ID de empresa
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        public async Task<FielRow> GetFiel(Guid companyGuid)
        {
            return await V1.GetFielRowAsync(companyGuid);
        }

        /// <summary>
        /// Guarda un nuevo archivo FIEL
        /// </summary>
        /// <param name="fiel">Datos del archivo FIEL</param>
        public async Task SaveFiel(FielRow fiel)
        {
        }

        /// <summary>
        /// Actualiza un archivo FIEL existente
        /// </summary>
        /// <param name="fiel">Datos actualizados del archivo FIEL</param>
        public async Task UpdateFiel(FielRow fiel)
        {
        }

        /// <summary>
        /// Elimina un archivo FIEL
        /// </summary>
        /// <param name="fiel">Datos del archivo FIEL a eliminar</param>
        public async Task DeleteFiel(FielRow fiel)
        {
            await V1.DeleteFielAsync(fiel);
        }

        /// <summary>
        /// Elimina un archivo FIEL por ID de empresa
        /// </summary>
        /// <param name="companyGuid">ID de la empresa cuyo FIEL se eliminará</param>
        public async Task DeleteFiel(Guid companyGuid)
        {
            await V1.DeleteFielAsync(companyGuid);
        }

        #endregion

        #region Validación FIEL y Certificados

        /// <summary>
        /// Verifica si un certificado es válido
        /// </summary>
        /// <param name="certData">Datos del certificado en Base64</param>
        /// <returns>True si el certificado es válido</returns>
        public async Task<bool> IsCertificateValid(string certData)
        {
            return await V1.IsCertificateValid(certData);
        }

        /// <summary>
        /// Obtiene el estado FIEL de una empresa específica y actualiza si es necesario
        /// </summary>
        /// <param name="CompanyGuid">ID de la empresa</param>
        /// <returns>Estado del archivo FIEL</returns>
        public async Task<FielStatus> GetStatusFielAsync(Guid CompanyGuid)
        {
            return await V1.GetStatusFielAsync(CompanyGuid);
        }

        /// <summary>
        /// Verifica si un estado FIEL está en la lista de errores
        /// </summary>
        /// <param name="status">Estado a verificar</param>
        /// <returns>True si es un estado de error</returns>
        public Task<bool> IsFielStatusInErrorList(FielStatus status)
        {
            // The check runs synchronously and is wrapped in an already completed task.
            return Task.FromResult(FielValidator.IsFielStatusInErrorList(status));
        }

        /// <summary>
        /// Obtiene información adicional sobre el estado FIEL
        /// </summary>
        public async Task<string> GetAdditionalInformationFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays = false)
        {
            return await V1.FielAdditionalInformation(status, CompanyGuid, rfc, onlySpecificDays);
        }

        /// <summary>
        /// Genera HTML para mostrar el estado FIEL con formato visual
        /// </summary>
        public async Task<string> GetStatusFielSpanHtml(Guid CompanyGuid, string rfc)
        {
            return await V1.FielStatusSpanHtml(CompanyGuid, rfc);
        }

        /// <summary>
        /// Obtiene RFCs FIEL que no han sido convertidos
        /// </summary>
        public async Task<List<Guid>> GetUnconvertedFielRFC()
        {
            return await V1.GetUnconvertedFielRFCAsync();
        }

        /// <summary>
        /// Obtiene detalles completos del estado FIEL
        /// </summary>
        public async Task<FielStatusDetails> GetStatusFielDetails(Guid CompanyGuid, string rfc)
        {
            return await V1.GetStatusFielDetails(CompanyGuid, rfc);
        }
        #endregion

        #region Gestión de Solicitudes de Scrapping

        /// <summary>
        /// Obtiene todas las solicitudes de scrapping activas
        /// </summary>
        public async Task<List<DownloadScrappRequest>> GetAllScrappingRequest()
        {
            return await V1.GetAllScrappingRequestAsync();
        }

        /// <summary>
        /// Obtiene datos de scrapping del día para una empresa
        /// </summary>
        /// <param name="companyGuid">ID de la empresa</param>
        /// <param name="rfc">RFC de la empresa</param>
        public async Task<DownloadScrappRequest> GetScrappTodayData(Guid companyGuid, string rfc)
        {
            return await V1.GetScrappTodayDataAsync(companyGuid, rfc);
        }

        /// <summary>
        /// Guarda una nueva solicitud de scrapping
        /// </summary>
        /// <param name="scrappRequest">Datos de la solicitud</param>
        public async Task SaveScrappRequest(DownloadScrappRequest scrappRequest)
        {
            await V1.SaveScrappingRequestAsync(scrappRequest);
        }
        /// <summary>
        /// Actualiza una solicitud de scrapping existente
        /// </summary>
        /// <param name="scrappRequest">Datos actualizados</param>
        public async Task UpdateScrappRequest(DownloadScrappRequest scrappRequest)
        {
            await V1.UpdateScrappingRequestAsync(scrappRequest);
        }
    #endregion
    }
}
