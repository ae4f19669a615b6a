using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.WF.Communication;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Datos del ADD de una empresa, por el hub del ADD del servicio (que conoce el SACI en endpoint).
    /// </summary>
    public static class ADDSyncManager
    {
        public static async Task<IxreNex.Models.ADD.Company> GetCompanyData(string endpoint, string taxCode)
        {
            // El proxy del hub del ADD de la ventana principal.
            ADDServiceProxy proxy = Application.OpenForms.OfType<IMainFormContext>().FirstOrDefault()?.ADDProxy;
            if (proxy == null)
            {
                return null;
            }
            var companies = await proxy.GetCompanies(taxCode);
            return companies?.FirstOrDefault(c => string.Equals(c.RFC, taxCode, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
