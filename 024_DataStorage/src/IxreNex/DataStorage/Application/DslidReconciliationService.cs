using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application.DTOs;
using IxreNex.Models;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage.Data;



namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Servicio de reconciliación DSLID durante migración ADD → Storage.
    /// Resuelve el problema del "DSLID fantasma" donde las empresas migradas
    /// conservan el DSLID del sistema ADD pero no tienen correspondencia en
    /// la tabla ADDList del Storage, provocando que se re-descarguen todos
    /// los XMLs en cada ciclo.
    /// 
    /// Flujo:
    /// 1. Recibir empresas ADD (DSLID + RFC)
    /// 2. Recibir empresas Storage (CompanyGuid + RFC + DSLID)
    /// 3. Para cada empresa ADD:
    ///    a. Si DSLID ya existe en Storage → OK
    ///    b. Si RFC no existe en Storage → Nueva
    ///    c. Si RFC existe:
    ///       - 1 Storage con mismo RFC + Nombre → re-link automático
    ///       - N Storage con mismo RFC + Nombre, o Nombre distinto → pendiente revisión manual
    /// 4. Registrar el resumen de la reconciliación en el log
    /// </summary>
    public class DslidReconciliationService : IDslidReconciliationService
    {
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _queryFacade;

        /// <summary>
        /// Lista de re-links pendientes de revisión manual (thread-safe).
        /// </summary>
        private readonly ConcurrentBag<DslidReconciliationResult> _pendingManualLinks;

        public DslidReconciliationService(
            IStorageFacade storageFacade,
            IStorageQueryFacade queryFacade)
        {
            _storageFacade = storageFacade ?? throw new ArgumentNullException(nameof(storageFacade));
            _queryFacade = queryFacade ?? throw new ArgumentNullException(nameof(queryFacade));
            _pendingManualLinks = new ConcurrentBag<DslidReconciliationResult>();
        }

        /// <summary>
        /// Ejecuta la reconciliación completa entre el catálogo WSDL (ADD) y el Storage local.
        /// </summary>
        /// <param name="addCompanies">Empresas del catálogo WSDL con DSLID y RFC</param>
        /// <param name="localCompanies">Empresas del Storage local con CompanyGuid y RFC</param>
        /// <returns>Lista de resultados de reconciliación</returns>
        public async Task<List<DslidReconciliationResult>> ReconcileAsync(
            List<Company> addCompanies,
            IEnumerable<CompaniesData> localCompanies,
            CancellationToken ct = default)
        {
            if (addCompanies == null || !addCompanies.Any())
            {
                return new List<DslidReconciliationResult>();
            }

            var locales = localCompanies?.ToList() ?? new List<CompaniesData>();
            var resultados = new List<DslidReconciliationResult>();

            // HashSet de DSLIDs ya vinculados en Storage (para fast lookup)
            var dslidsYaVinculados = new HashSet<Guid>(
                locales.Where((CompaniesData c) => c.DSLID.HasValue).Select(c => c.DSLID.Value));

            // Índice por RFC → empresas Storage sin DSLID
            var storageSinDslidPorRfc = locales
                .Where(c => !string.IsNullOrWhiteSpace(c.RFC) && !c.DSLID.HasValue)
                .GroupBy(c => c.RFC.Trim().ToUpper())
                .ToDictionary(g => g.Key, g => g.ToList());

            int yaVinculadas = 0;
            int autoLinked = 0;
            int pendingManual = 0;
            int nuevas = 0;

            foreach (var addCompany in addCompanies)
            {
                ct.ThrowIfCancellationRequested();

                // Catalogue rows with no Id or RFC are skipped without being counted. Because of
                // that, the total in LogSummary can be larger than the sum of the four counters.
                if (string.IsNullOrWhiteSpace(addCompany.Id) || string.IsNullOrWhiteSpace(addCompany.RFC))
                {
                    continue;
                }

                // An Id that is not a valid GUID is skipped in the same way and is left out of the
                // results.
                if (!Guid.TryParse(addCompany.Id.Trim(), out var addDslid))
                    continue;

                var addRfc = addCompany.RFC.Trim().ToUpper();
                // A null name becomes "", so it only matches local companies whose Nombre is also
                // null or blank.
                var nombreAddNorm = (addCompany.Name ?? "").Trim().ToUpper();

                var resultado = new DslidReconciliationResult
                {
                    AddDslid = addDslid,
                    AddRfc = addRfc,
                    AddNombre = addCompany.Name
                };

                // ── CASO 1: DSLID ya vinculado en Storage ────────────
                if (dslidsYaVinculados.Contains(addDslid))
                {
                    resultado.Action = ReconciliationAction.AlreadyLinked;
                    yaVinculadas++;
                    resultados.Add(resultado);
                    continue;
                }

                // ── BUSCAR CANDIDATOS POR RFC ────────────────────────
                if (!storageSinDslidPorRfc.TryGetValue(addRfc, out var candidatosPorRfc))
                {
                    // No hay empresa local con este RFC → Nueva
                    resultado.Action = ReconciliationAction.CreateNew;
                    nuevas++;
                    resultados.Add(resultado);
                    continue;
                }

                // ── RFC existe en Storage sin DSLID ──────────────────
                // Sub-filtrar por coincidencia de Nombre para evitar ligas cruzadas
                var candidatosPorNombre = candidatosPorRfc
                    .Where(l => (l.Nombre ?? "").Trim().ToUpper() == nombreAddNorm)
                    .ToList();

                // Auto-link happens only when exactly one local company without a DSLID shares
                // both the RFC and the trimmed, uppercased name. If two local rows have the same
                // RFC and name, neither is linked, to avoid guessing.
                if (candidatosPorNombre.Count == 1)
                {
                    // ✅ Match 1:1 en RFC + Nombre → seguro para auto-link
                    var empresa = candidatosPorNombre[0];

                    resultado.Action = ReconciliationAction.AutoLinked;
                    resultado.MatchedCompanyGuid = empresa.CompanyGuid;
                    resultado.MatchReason = $"RFC+Nombre 1:1 — '{addCompany.Name}'";
                    autoLinked++;

                    // The DSLID is assigned to the CompaniesData object taken from `locales`, and
                    // the company is then removed from the RFC index, so a later catalogue entry
                    // with the same RFC and name no longer sees it as a candidate without a DSLID.
                    await ExecuteRelinkAsync(empresa, addDslid, addRfc, "RFC+Nombre(1:1)", ct);
                    candidatosPorRfc.Remove(empresa);
                    if (candidatosPorRfc.Count == 0)
                        storageSinDslidPorRfc.Remove(addRfc);
                    resultados.Add(resultado);
                }
                else if (candidatosPorNombre.Count > 1)
                {
                    // Múltiples Storage con mismo RFC + mismo Nombre
                    resultado.Action = ReconciliationAction.PendingManualLink;
                    resultado.MatchReason = $"RFC+Nombre N:N — {candidatosPorNombre.Count} locales con mismo nombre";
                    resultado.ManualCandidates = BuildCandidates(candidatosPorNombre, addCompany);
                    pendingManual++;
                    // The bag is an instance field that is never cleared, so repeated calls to
                    // ReconcileAsync on the same instance add duplicate pending entries.
                    _pendingManualLinks.Add(resultado);
                    resultados.Add(resultado);
                }
                else
                {
                    // RFC match pero nombre NO coincide → múltiples candidatos
                    resultado.Action = ReconciliationAction.PendingManualLink;
                    resultado.MatchReason = $"RFC coincide, Nombre difiere — candidatos: {candidatosPorRfc.Count}";
                    // The candidates here come from the whole RFC bucket, not from the
                    // name-filtered list, which is empty in this branch.
                    resultado.ManualCandidates = BuildCandidates(candidatosPorRfc, addCompany);
                    pendingManual++;
                    _pendingManualLinks.Add(resultado);
                    resultados.Add(resultado);
                }
            }

            // The first argument is the full catalogue count, including rows skipped above.
            LogSummary(addCompanies.Count, yaVinculadas, autoLinked, pendingManual, nuevas);

            return resultados;
        }

        /// <summary>
        /// Ejecuta un re-link manual desde la UI (botón "Re-Vincular" en la página de diagnóstico).
        /// Valida los parámetros y que la empresa local exista, y escribe log en DB + Console.
        /// </summary>
        /// <param name="addDslid">DSLID del ADD (de la API WSDL)</param>
        /// <param name="addRfc">RFC de la empresa ADD</param>
        /// <param name="localCompanyGuid">CompanyGuid del Storage local</param>
        public async Task ManualLinkAsync(
            Guid addDslid,
            string addRfc,
            Guid localCompanyGuid,
            CancellationToken ct = default)
        {
            // ── VALIDACIÓN 1: Parámetros obligatorios ─────────────────────
            if (addDslid == Guid.Empty)
                throw new ArgumentException("DSLID del ADD no puede estar vacío", nameof(addDslid));

            if (localCompanyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid local no puede estar vacío", nameof(localCompanyGuid));

            // ── VALIDACIÓN 2: Obtener empresa local ─────────────────────
            var empresa = await _queryFacade.ObtenerEmpresaPorGuidAsync(localCompanyGuid, ct);
            // The catalogue DSLID is not checked against other local companies here, so the same
            // DSLID can end up on more than one company.
            if (empresa == null)
                throw new InvalidOperationException($"No se encontró empresa local con CompanyGuid {localCompanyGuid}");

            // ── VALIDACIÓN 3: RFC normalizado ───────────────────────────
            var rfc = !string.IsNullOrWhiteSpace(addRfc) ? addRfc.Trim().ToUpper() : empresa.RFC;

            // ── ACCIÓN: Ejecutar enlace ─────────────────────────────────
            await ExecuteRelinkAsync(empresa, addDslid, rfc, "Manual(UI)", ct);

            // ── LOG: Escritura en DB vía ExecuteRelinkAsync + Consola ───
            var mensaje = $"Enlace manual: RFC={rfc} CompanyGuid={localCompanyGuid} → DSLID={addDslid}";
            // The database log entry is already written inside ExecuteRelinkAsync. This line only
            // echoes the link to the console, using local time.
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [DSLID-MANUAL] {mensaje}");
        }

        /// <summary>
        /// Obtiene re-links pendientes de revisión manual.
        /// </summary>
        public List<DslidReconciliationResult> GetPendingManualLinks()
        {
            // This filter also covers entries that were added and later had their Action changed
            // elsewhere.
            return _pendingManualLinks.Where(r => r.Action == ReconciliationAction.PendingManualLink).ToList();
        }

        // ── Métodos privados de soporte ──────────────────────────────────────

        /// <summary>
        /// Ejecuta el relink: asigna el DSLID correcto a la empresa en Storage
        /// y registra en ADDList + log.
        /// </summary>
        private async Task ExecuteRelinkAsync(
            CompaniesData empresa,
            Guid newDslid,
            string rfc,
            string matchType,
            CancellationToken ct)
        {
            // 1. Actualizar DSLID en tabla companies
            empresa.DSLID = newDslid;
            // The company row is written before the ADDList entry. If the second write fails, the
            // company keeps its new DSLID and no registry entry exists. A later reconciliation
            // then reports it as AlreadyLinked and does not retry the registry write.
            await _storageFacade.ActualizarEmpresaAsync(empresa, ct);

            // 2. Insertar/ACTUALIZAR registro en ADDList para evitar re-descarga
            var adds = new ADDList
            {
                DSLID = newDslid,
                RFC = rfc.Trim().ToUpper()
            };
            await _storageFacade.GuardarADDListItemAsync(adds, ct);

            // 3. Log de auditoría
            WorkerLogger.Instance.Infrastructure(
                "MIGRATION", "DSLID-RELINK",
                $"Enlace por {matchType}: RFC={rfc} CompanyGuid={empresa.CompanyGuid} → DSLID={newDslid}");
        }

        /// <summary>
        /// Construye la lista de candidatos para mostrar en UI de revisión manual.
        /// </summary>
        private List<ReconciliationCandidate> BuildCandidates(List<CompaniesData> locales, Company addCompany)
        {
            var nombreAddNorm = (addCompany.Name ?? "").Trim().ToUpper();
            var candidates = new List<ReconciliationCandidate>();

            foreach (var local in locales)
            {
                var aliasNorm = (local.Alias ?? "").Trim().ToUpper();
                double confidence = 0;
                string hint = "Solo RFC coincide";

                // Alias checks run before name checks, and the branch order sets the ranking:
                // exact alias 0.9, catalogue name contains alias 0.7, alias contains catalogue
                // name 0.6, then name containment 0.5 and 0.4. Anything else stays at 0 with "Solo
                // RFC coincide".
                if (!string.IsNullOrEmpty(aliasNorm) && aliasNorm == nombreAddNorm)
                {
                    confidence = 0.9;
                    hint = $"Alias local '{local.Alias}' = Nombre ADD '{addCompany.Name}'";
                }
                else if (!string.IsNullOrEmpty(aliasNorm) && nombreAddNorm.Contains(aliasNorm))
                {
                    confidence = 0.7;
                    hint = $"Nombre ADD contiene Alias local: '{local.Alias}'";
                }
                else if (!string.IsNullOrEmpty(aliasNorm) && aliasNorm.Contains(nombreAddNorm))
                {
                    confidence = 0.6;
                    hint = "Alias local contiene Nombre ADD";
                }
                else
                {
                    var localNorm = (local.Nombre ?? "").Trim().ToUpper();
                    if (!string.IsNullOrEmpty(localNorm) && nombreAddNorm.Contains(localNorm))
                    {
                        confidence = 0.5;
                        hint = $"Nombre ADD contiene nombre local: '{local.Nombre}'";
                    }
                    else if (!string.IsNullOrEmpty(localNorm) && localNorm.Contains(nombreAddNorm))
                    {
                        confidence = 0.4;
                        hint = "Nombre local contiene nombre ADD";
                    }
                }

                candidates.Add(new ReconciliationCandidate
                {
                    CompanyGuid = local.CompanyGuid,
                    RFC = local.RFC,
                    Nombre = local.Nombre,
                    Alias = local.Alias,
                    DslidActual = local.DSLID,
                    Confidence = confidence,
                    MatchHint = hint
                });
            }

            // OrderByDescending is a stable sort, so candidates with equal confidence keep the
            // order they had in the input list.
            return candidates.OrderByDescending((ReconciliationCandidate c) => c.Confidence).ToList();
        }

        /// <summary>
        /// Log resumen de la reconciliación.
        /// </summary>
        private void LogSummary(int totalAdd, int alreadyLinked, int autoLinked, int pendingManual, int createNew)
        {
            var mensaje = $"Empresas ADD: {totalAdd} | Ya vinculadas: {alreadyLinked} | " +
                          $"Re-link automático: {autoLinked} | Pendientes manual: {pendingManual} | Nuevas: {createNew}";

            WorkerLogger.Instance.Infrastructure("MIGRATION", "DSLID-RECONCILE", mensaje);
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [DSLID-RECONCILE] {mensaje}");
        }
    }
}
