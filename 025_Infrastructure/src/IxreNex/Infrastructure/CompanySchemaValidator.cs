/*
 * Keeps each stored company's ADD schema in step with the ADD version this process holds in
 * memory. Static setters supply the endpoint, the two storage facades, the orchestrator and the
 * current version, and all of them must be set before a batch pass does useful work.
 * ValidateAllPendingAsync loads every company and keeps those whose stored version prefix differs
 * from the current one and whose attempt count is under the retry limit. It then runs them at most
 * 50 at a time through a shared semaphore. For each company the attempt counter is raised, then
 * the schema is validated and updated if invalid; the run ends by storing the current version,
 * storing the not-registered marker, asking the orchestrator to disable the company, or only
 * logging.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Add.Schemas.Storage;
using IxreNex.ADD.Client;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Infrastructure
{
    /// <summary>
    /// All state is static, so every caller in the process shares one endpoint, one set of facades,
    /// one current version and one throttle.
    /// </summary>
    public static class CompanySchemaValidator
    {
        /// <summary>
        /// Base URL of the ADD API. While it is empty or unset, CreateRestClient returns null and
        /// every company is skipped.
        /// </summary>
        private static string _addEndpoint;
        private static string _currentAddVersion;
        private static IStorageFacade _storageFacade;
        private static IStorageQueryFacade _storageQueryFacade;
        /// <summary>
        /// Used only to disable a company after update error 718.
        /// </summary>
        private static IxreNex.Abstractions.Orchestrator.IOrchestrator _orchestrator;
        /// <summary>
        /// Shared by the batch pass and by single-company calls, so together they never have more
        /// than 50 validations in flight.
        /// </summary>
        private static readonly SemaphoreSlim _throttle = new SemaphoreSlim(50, 50);

        // Thresholds
        private static int _maxSchemaRetries = 3;

        // Sentinel value: ADD returned 701 (not registered).
        internal const string NotInAddMarker = "NOT_IN_ADD";

        public static string CurrentAddVersion => _currentAddVersion;

        /// <summary>
        /// Inyecta el endpoint de la API de ADD.
        /// </summary>
        public static void Initialize(string addEndpoint)
        {
            _addEndpoint = addEndpoint;

            var maxRetries = ConfigurationManager.AppSettings["MaxSchemaRetries"];
            // A missing, non-numeric, zero or negative setting leaves the default of 3. For
            // example, "5" raises the limit to 5, while "0" is ignored.
            if (int.TryParse(maxRetries, out int retries) && retries > 0)
                _maxSchemaRetries = retries;
        }

        /// <summary>
        /// Inyecta la fachada de almacenamiento para persistir la versión del schema.
        /// </summary>
        public static void SetStorageFacade(IStorageFacade storageFacade)
        {
            _storageFacade = storageFacade;
        }

        /// <summary>
        /// Inyecta la fachada de consulta para filtrar empresas por schema version.
        /// </summary>
        public static void SetStorageQueryFacade(IStorageQueryFacade storageQueryFacade)
        {
            _storageQueryFacade = storageQueryFacade;
        }

        /// <summary>
        /// Actualiza la versión del schema en memoria.
        /// </summary>
        public static void SetCurrentAddVersion(string version)
        {
            _currentAddVersion = version;
            // The prefix is cached here because VersionMatchesCurrent compares every company
            // against it. Setting _currentAddVersion any other way would leave the two out of
            // step.
            _currentAddVersionPrefix = ExtractVersionPrefix(version);
        }

        // a.a.a.28 → a.a.a, a.a.a.28.a.115 → a.a.a
        // remoto coincide si solo el 4to segmento difiere (hotfix del mismo release)
        private static string _currentAddVersionPrefix;

        private static string ExtractVersionPrefix(string version)
        {
            if (string.IsNullOrEmpty(version)) return "";
            var parts = version.Split('.');
            return parts.Length >= 3 ? $"{parts[0]}.{parts[1]}.{parts[2]}" : version;
        }

        private static bool VersionMatchesCurrent(string companyVersion)
        {
            // A company with no stored version never matches, so it always counts as pending.
            if (string.IsNullOrEmpty(companyVersion)) return false;
            return ExtractVersionPrefix(companyVersion) == _currentAddVersionPrefix;
        }

        /// <summary>
        /// Inyecta el orquestador para desactivar empresas.
        /// </summary>
        public static void SetOrchestrator(IxreNex.Abstractions.Orchestrator.IOrchestrator orchestrator)
        {
            _orchestrator = orchestrator;
        }

        /// <summary>
        /// ValidaesquemaAll: valida y actualiza schema de las empresas pendientes.
        /// SEGURO: un null/timeout en una empresa NO desactiva. Cada call es independiente.
        /// Si Validaesquema responde null o falla → el método sigue con la siguiente empresa.
        /// NO SE TOCA la DSLID, Estado, ni nada del flujo de registro.
        /// </summary>
        public static async Task ValidateAllPendingAsync(CancellationToken ct)
        {
            // Skip si la versión no aplica o storage no disponible
            if (string.IsNullOrEmpty(_currentAddVersion) || _storageQueryFacade == null)
            {
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [SCHEMA] ValidateAllPending omitido: versión ADD o storage no disponible.");
                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_SKIP",
                    "ValidateAllPending omitido: versión ADD o storage no disponible.");
                return;
            }

            // The whole list is loaded and filtered in memory, and its count is reused in the
            // summary logs.
            var allCompanies = (await _storageQueryFacade.ObtenerTodasEmpresasAsync(ct)).ToList();

            var pending = allCompanies
                .Where(c => string.IsNullOrEmpty(c.AddSchemaVersion)
                         || !VersionMatchesCurrent(c.AddSchemaVersion))
                .ToList();

            if (pending.Count == 0)
            {
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [SCHEMA] Todas las empresas tienen schema actualizado. 0 llamadas HTTP.");
                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_OK",
                    $"Total:{allCompanies.Count} — Todas actualizadas. 0 HTTP calls.");
                return;
            }

            // Empresas con reintentos agotados: se omiten
            var blocked = pending
                .Where(c => c.SchemaUpdateAttempts >= _maxSchemaRetries)
                .ToList();

            // Companies at or over the limit are only logged and left untouched. With the limit at
            // 3, a company with 3 recorded attempts is dropped, while one with 2 is still
            // processed.
            if (blocked.Count > 0)
            {
                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_BLOCKED_SKIP",
                    $"{blocked.Count} empresas con reintentos agotados ({_maxSchemaRetries}+). Se omiten sin desactivar.");
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [SCHEMA] {blocked.Count} empresas con reintentos agotados. Se omiten sin desactivar.");
            }

            pending = pending.Where(c => c.SchemaUpdateAttempts < _maxSchemaRetries).ToList();

            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [SCHEMA] Schema check: {pending.Count} empresas pendientes de validación, {blocked.Count} desactivadas por reintentos.");

            WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_START",
                $"Pendientes:{pending.Count} Bloqueadas:{blocked.Count} Total:{allCompanies.Count} ADDVersion:{_currentAddVersion}");

            // Procesar con throttle (50 concurrentes) para no saturar
            var tasks = pending.Select(company => ValidateWithThrottleAsync(company, ct));

            // Select is lazy, so each task starts when WhenAll enumerates it, and all but 50 then
            // wait on the semaphore. Failures inside the per-company try block are logged there
            // and do not stop the others, but a cancellation raised while waiting for the
            // semaphore propagates out of WhenAll.
            await Task.WhenAll(tasks);

            WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_END",
                $"Validación completada. Procesadas:{pending.Count}");
        }

        /// <summary>
        /// Valida y actualiza schema de una sola empresa.
        /// </summary>
        public static async Task ValidateSingleCompanyAsync(CompaniesData company, CancellationToken ct = default)
        {
            // Goes through the same semaphore, so a single call can wait behind a running batch.
            await ValidateWithThrottleAsync(company, ct);
        }

        private static async Task ValidateWithThrottleAsync(CompaniesData company, CancellationToken ct)
        {
            // The wait sits outside the try, so a cancelled wait never reaches the finally and
            // never releases a slot it did not take.
            await _throttle.WaitAsync(ct);
            try
            {
                await ValidateAndUpdateAsync(company, ct);
            }
            finally
            {
                _throttle.Release();
            }
        }

        private static async Task ValidateAndUpdateAsync(CompaniesData company, CancellationToken ct)
        {
            IStorageRestServiceOperations restClient = CreateRestClient();
            // With no endpoint configured the company is skipped silently, before its attempt
            // counter is raised.
            if (restClient == null)
            {
                return;
            }

            try
            {
                // The counter is raised before any ADD call, so timeouts and exceptions still
                // count towards the retry limit. The in-memory company keeps its loaded value,
                // which is why the logs add 1.
                await _storageFacade.IncrementarSchemaUpdateAttemptsAsync(company.CompanyGuid, ct);

                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_VALIDATE",
                    $"RFC:{company.RFC} Nombre:{company.Nombre} DSLID:{company.DSLID} Intento:{company.SchemaUpdateAttempts + 1}");

                // FASE 1: Validar si el schema está actualizado
                var validaResult = await restClient.Validaesquema(
                    company.DSLID.ToString(),
                    guid =>
                    {
                        // A disable request arriving through this callback is only logged; the
                        // company stays active.
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: ADD solicitó desactivar (Validaesquema callback). Ignorando — empresa activa con DSLID.");
                        WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_DISABLE_IGNORED",
                            $"RFC:{company.RFC} DSLID:{company.DSLID} — ADD solicitó desactivar vía Validaesquema pero empresa está activa. No se desactiva.");
                    });

                // CASO: ADD no tiene esta empresa registrada (701)
                if (validaResult.error != null)
                {
                    // Error 701 stores NotInAddMarker in place of a version and ends the call
                    // without storing the current version.
                    if (validaResult.error.ErrorCode == "701")
                    {
                        await _storageFacade.ActualizarSchemaVersionAsync(
                            company.CompanyGuid, NotInAddMarker, ct);
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: no registrada en ADD (701). Marcada como NOT_IN_ADD.");
                        WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_701",
                            $"RFC:{company.RFC} No registrada en ADD — Marcada NOT_IN_ADD. No se reevaluará.");
                        return;
                    }

                    // Any other validation error leaves the stored version unchanged, so the
                    // company stays pending until its attempts reach the limit.
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: error validación ({validaResult.error.ErrorCode}): {validaResult.error.ErrorMessage}");
                    WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_ERROR",
                        $"RFC:{company.RFC} Validación error:{validaResult.error.ErrorCode} {validaResult.error.ErrorMessage}");
                    return;
                }

                // An update runs only when ADD returns a value with isvalid false. A valid result,
                // or a null value with no error, falls through to phase 2 and stores the current
                // version.
                if (validaResult.value != null && !validaResult.value.isvalid)
                {
                    // Schema inválido → Llamar Actualizaresquema
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: schema inválido. Ejecutando actualización...");
                    WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_UPDATE",
                        $"RFC:{company.RFC} Schema inválido — Ejecutando actualización...");

                    // The true flag is passed straight through, and progress reports are
                    // discarded.
                    var updateResult = await restClient.Actualizaresquema(
                        company.DSLID.ToString(),
                        true,
                        progress => { /* silencioso */ },
                        guid =>
                        {
                            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: ADD solicitó desactivar (Actualizaresquema callback). Ignorando — empresa activa con DSLID.");
                            WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_DISABLE_IGNORED",
                                $"RFC:{company.RFC} DSLID:{company.DSLID} — ADD solicitó desactivar vía Actualizaresquema pero empresa está activa. No se desactiva.");
                        });

                    if (updateResult.error != null)
                    {
                        // Error 718 hands the company to the orchestrator for disabling and
                        // returns without recording a version.
                        if (updateResult.error.ErrorCode == "718")
                        {
                            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: versión superior detectada (718). Desactivando.");
                            WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_718",
                                $"RFC:{company.RFC} Versión superior detectada — Desactivando.");
                            await DisableCompanySafeAsync(company);
                            return;
                        }

                        // Other update errors are only logged. The version is not stored, so the
                        // next pass retries while attempts remain.
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: error actualización ({updateResult.error.ErrorCode}): {updateResult.error.ErrorMessage}");
                        WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_UPDATE_ERROR",
                            $"RFC:{company.RFC} Actualización error:{updateResult.error.ErrorCode} {updateResult.error.ErrorMessage}");
                        return;
                    }

                    WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_UPDATED",
                        $"RFC:{company.RFC} Schema actualizado exitosamente.");
                }

                // FASE 2: Persistir la versión actualizada para que el próximo ciclo la salte
                await _storageFacade.ActualizarSchemaVersionAsync(company.CompanyGuid, _currentAddVersion, ct);
                // Reached after a valid schema or a successful update. Storing the current version
                // lets the next pass filter this company out by prefix.
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: schema actualizado a v{_currentAddVersion}.");
                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_PERSISTED",
                    $"RFC:{company.RFC} Versión persistida: {_currentAddVersion}");
            }
            catch (Exception ex)
            {
                // Exceptions from storage or the ADD client are logged and swallowed, so one
                // company's failure never stops the rest. The attempt raised earlier stays counted
                // whenever the increment itself succeeded.
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: excepción ({company.SchemaUpdateAttempts + 1}/{_maxSchemaRetries}): {ex.Message}");
                WorkerLogger.Instance.Infrastructure("ORCH", "SCHEMA_EXCEPTION",
                    $"RFC:{company.RFC} Intento:{company.SchemaUpdateAttempts + 1}/{_maxSchemaRetries} Error:{ex.Message}");
            }
        }

        /// <summary>
        /// With no orchestrator injected, the disable request is dropped. Errors from the
        /// orchestrator go only to the console, not to WorkerLogger.
        /// </summary>
        private static async Task DisableCompanySafeAsync(CompaniesData company)
        {
            try
            {
                if (_orchestrator != null)
                {
                    await _orchestrator.DisableCompany(company);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] Error al desactivar {company.Nombre}: {ex.Message}");
            }
        }

        private static IStorageRestServiceOperations CreateRestClient()
        {
            // Returns null for an empty endpoint, which ValidateAndUpdateAsync treats as "skip
            // this company".
            if (string.IsNullOrEmpty(_addEndpoint)) return null;

            // A new client is built for each company call, pointing at the storageRestServices
            // path under the configured endpoint.
            return new storageRestServices(
                _addEndpoint + "/storageRestServices");
        }
    }
}
