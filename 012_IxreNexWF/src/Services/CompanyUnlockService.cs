/*
 * Looks up companies blocked for a DSL id and lets the frontend unlock them.
 * CheckAndShowUnlockAsync sends the blocked list to open a modal. SubmitUnlockAsync later takes
 * the chosen company id, fetches that company again, assigns it the DSL id and saves it. Both
 * methods reach the UI only through the shared IMainFormContext, and they log and report failures
 * instead of throwing them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Storage.Data;
using IxreNex.WF;

namespace IxreNex.WF.Services
{
    public class CompanyUnlockService
    {
        private readonly IMainFormContext _context;

        public CompanyUnlockService(IMainFormContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns true only when at least one blocked company was found and the modal message was
        /// sent. A null or empty lookup result, or any exception, yields false.
        /// </summary>
        public async Task<bool> CheckAndShowUnlockAsync(Guid dslId, string rfc)
        {
            try
            {
                var blockedCompanies = await _context.CompanyProxy.FindBlockedCompanyByDSLID(dslId, rfc);
                if (blockedCompanies != null && blockedCompanies.Any())
                {
                    // Each entry's alias falls back to its name when the alias is null, so a
                    // company without an alias is listed under its name.
                    var companyData = JsonConvert.SerializeObject(new
                    {
                        dslId = dslId,
                        companies = blockedCompanies.Select(c => new
                        {
                            id = c.Id,
                            rfc = c.RFC,
                            nombre = c.Nombre,
                            alias = c.Alias ?? c.Nombre
                        })
                    });

                    await _context.SendToFrontendAsync("openCompanyUnlockModal", companyData);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(CheckAndShowUnlockAsync), "");
                return false;
            }
        }

        public async Task SubmitUnlockAsync(int companyId, Guid dslId)
        {
            try
            {
                // An empty rfc is passed here, and the company is matched by id within the
                // results. An unknown id or a null result leads to the "not found" error.
                var companies = await _context.CompanyProxy.FindBlockedCompanyByDSLID(dslId, "");
                var company = companies?.FirstOrDefault(c => c.Id == companyId);

                if (company == null)
                {
                    await _context.SendToFrontendAsync("showError", JsonConvert.SerializeObject(new { message = "Empresa no encontrada." }));
                    return;
                }

                // Writing the DSL id onto the company record is the unlock step, and it must
                // happen before the update so the saved record carries it.
                company.DSLID = dslId;
                await _context.CompanyProxy.UpdateCompany(company, null);

                await _context.SendToFrontendAsync("showSnackbar", JsonConvert.SerializeObject(new { message = "Empresa desbloqueada correctamente.", type = "success" }));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(SubmitUnlockAsync), "");
                await _context.SendToFrontendAsync("showError", JsonConvert.SerializeObject(new { message = $"Error al desbloquear empresa: {ex.Message}" }));
            }
        }
    }
}
