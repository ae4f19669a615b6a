using System.Threading.Tasks;
using IxreNex.WF.Services;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Gestor de Empresas: carga en la página la tabla de empresas del servicio.
    /// </summary>
    public class frmCompaniesList
    {
        public async Task LoadCompaniesListTable(frmMain frm)
        {
            var companyGridManager = new CompanyGridManager(frm);
            await companyGridManager.RefreshCompanyTable(frm._clientCompanyProxyRequest);
        }
    }
}
