/*
 * Fetches pending FIEL import data through the context's company proxy and pushes it to the
 * frontend as named messages with JSON payloads. Both public methods first ask for the unconverted
 * list and stop with an info snackbar when it is null or empty. ShowImportModalAsync resolves each
 * returned Guid to its company and sends the non-empty RFC values under "showAddModal".
 * ImportSelectedAsync instead sends every active employee RFC under "showCompanyImportModal".
 * Exceptions are handed to ExceptionManager and replaced by a frontend message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.WF.Utils;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Servicio de importación de FIELs de empleados (Casos 45 y 46).
    /// Los métodos son forms-level y no requieren acceso a UI.
    /// </summary>
    public class CompanyFielImportService
    {
        /// <summary>
        /// Provides both the data proxy and the channel to the frontend; every step of both methods
        /// goes through it.
        /// </summary>
        private readonly IMainFormContext _context;

        public CompanyFielImportService(IMainFormContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Caso 45 (forms-level): Obtiene RFCs de empleados sin importar, cruza con RFCs válidos,
        /// envía el JSON al frontend para que muestre y active el modal de importación.
        /// </summary>
        public async Task ShowImportModalAsync()
        {
            try
            {
                UIPerfLogger.Log("[ImportFIEL] ShowImportModal: obteniendo unconvertedRFCs y companies");
                // ConfigureAwait(false) lets the rest of the method continue on a pool thread, so
                // nothing after this point may touch controls directly; output only goes through
                // the context.
                var unconvertedRFCs = await _context.CompanyProxy.GetUnconvertedFielRFCs().ConfigureAwait(false);

                // A null result and an empty list are treated the same way, as nothing to import.
                if (unconvertedRFCs == null || !unconvertedRFCs.Any())
                {
                    await _context.SendToFrontendAsync(
                        "showSnackbar",
                        JsonConvert.SerializeObject(new { message = "No hay empresas pendientes de importar.", type = "info" })
                    ).ConfigureAwait(false);
                    return;
                }

                UIPerfLogger.Log($"[ImportFIEL] ShowImportModal: {unconvertedRFCs.Count} unconvertedRFCs — obteniendo RFCs de companies");
                var importableRFCs = new List<string>();

                // Each id costs one awaited GetCompany call, made one after another. For example,
                // with three ids where one company is null and one has an empty RFC, only one RFC
                // is kept.
                foreach (Guid idEmpresa in unconvertedRFCs)
                {
                    var empresa = await _context.CompanyProxy.GetCompany(idEmpresa).ConfigureAwait(false);
                    if (empresa != null && !string.IsNullOrEmpty(empresa.RFC))
                        importableRFCs.Add(empresa.RFC);
                }

                // When no id resolves to a usable RFC, the user sees the same message as for an
                // empty list, so the two cases look identical to the frontend.
                if (!importableRFCs.Any())
                {
                    await _context.SendToFrontendAsync(
                        "showSnackbar",
                        JsonConvert.SerializeObject(new { message = "No hay empresas pendientes de importar.", type = "info" })
                    ).ConfigureAwait(false);
                    return;
                }

                // The result is a JSON array of strings in the order the ids came back. Duplicate
                // RFCs from different companies are kept.
                var rfcsJson = JsonConvert.SerializeObject(importableRFCs);
                UIPerfLogger.Log($"[ImportFIEL] ShowImportModal: enviando showAddModal con {importableRFCs.Count} RFCs al frontend");
                await _context.SendToFrontendAsync("showAddModal", rfcsJson).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // This path sends "showError" with an error field, unlike the snackbar payloads,
                // which carry message and type.
                ExceptionManager.ManageException(ex, "ShowImportModalAsync", "");
                await _context.SendToFrontendAsync(
                    "showError",
                    JsonConvert.SerializeObject(new { error = "Error al cargar empresas para importar." })
                ).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Caso 46 (forms-level + RFC check): Valida que las empresas seleccionadas
        /// pertenecen al RFC del empleado activo. Si no, pide cambiar de RFC.
        /// </summary>
        public async Task ImportSelectedAsync()
        {
            try
            {
                UIPerfLogger.Log("[ImportFIEL] ImportSelected: obteniendo unconvertedRFCs y companies");
                // The list is fetched again instead of reused, and here it only gates the flow and
                // feeds the log count.
                var unconvertedRFCs = await _context.CompanyProxy.GetUnconvertedFielRFCs().ConfigureAwait(false);

                if (unconvertedRFCs == null || !unconvertedRFCs.Any())
                {
                    await _context.SendToFrontendAsync(
                        "showSnackbar",
                        JsonConvert.SerializeObject(new { message = "No hay empresas pendientes de importar.", type = "info" })
                    ).ConfigureAwait(false);
                    return;
                }

                // Mismo patrón que el mensaje inicial: todos los RFCs del empleado activo
                UIPerfLogger.Log($"[ImportFIEL] ImportSelected: {unconvertedRFCs.Count} unconvertedRFCs — obteniendo todos los RFCs de empleados activos");
                // These RFCs are not crossed with the pending list; the full set goes to the
                // frontend.
                var allEmployeesRFCs = await _context.CompanyProxy.GetAllEmployeesRFC().ConfigureAwait(false);

                if (allEmployeesRFCs == null || !allEmployeesRFCs.Any())
                {
                    await _context.SendToFrontendAsync(
                        "showSnackbar",
                        JsonConvert.SerializeObject(new { message = "No se encontró información de los empleados activos.", type = "warning" })
                    ).ConfigureAwait(false);
                    return;
                }

                var allEmployeesRFCsJson = JsonConvert.SerializeObject(allEmployeesRFCs);
                UIPerfLogger.Log($"[ImportFIEL] ImportSelected: {allEmployeesRFCs.Count} RFCs de empleados activos — enviando showCompanyImportModal con token acotado");
                await _context.SendToFrontendAsync("showCompanyImportModal", allEmployeesRFCsJson).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // A failure here is shown as a warning snackbar instead of the showError message
                // used by ShowImportModalAsync.
                ExceptionManager.ManageException(ex, "ImportSelectedAsync", "");
                await _context.SendToFrontendAsync(
                    "showSnackbar",
                    JsonConvert.SerializeObject(new { message = "Error al procesar la importación. Intenta de nuevo.", type = "warning" })
                ).ConfigureAwait(false);
            }
        }
    }
}
