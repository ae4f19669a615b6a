/*
 * Toggles a company's favourite flag and redraws the companies table in the hosted page.
 */
using System.Windows.Forms;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
using SyvaTec.Storage;
using SyvaTec.BaseLib.Extensions;
using IxreNex.Schemas;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.Logger;
using IxreNex.XmlDownload;

namespace IxreNex.WF.ExecuteProcess
{
    class CompanyFavoriteService : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }
        public string CompanyGuid { get; set; }

        public CompanyFavoriteService(string documentType)
        {
            // The constructor's argument is the company GUID this instance acts on.
            this.CompanyGuid = documentType;
        }

        /// <summary>
        /// This is an explicit implementation, so it can be called only through IProcess, and the
        /// guidCompany argument is ignored in favour of CompanyGuid. The current EsFavorita value
        /// picks MakeFavorite or UnmakeFavorite. Then the row's class is toggled, and the whole
        /// table HTML is rebuilt and sent.
        /// </summary>
        ExecuteProcessResult IProcess.ExecuteAction(string guidCompany)
        {
            var t = new ExecuteProcessResult();
            var company = DataRepoManager.Instance.GetCompany(CompanyGuid);

            if (!company.EsFavorita)
            {
                Orchestrator.Instance.MakeFavorite(company);
            }
            else
            {
                Orchestrator.Instance.UnmakeFavorite(company);
            }

            // Toggle class
            WBrowser.Document.InvokeScript("toggleClass", new object[] { CompanyGuid });
            var html = HtmlElementExtensions.UpdateCompaniesTable();
            WBrowser.Document.InvokeScript("addRowToTable", new object[] { html });
            return t;
        }
    }
}
