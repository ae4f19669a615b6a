/*
 * Enables the company whose id is passed to the constructor, but only when its checkbox in the
 * hosted page is not already checked. It then pushes regenerated companies-table HTML into the
 * page through a script call. WBrowser must be set before ExecuteAction runs.
 */
using System;
using System.Windows.Forms;
using IxreNex.Logger;
using IxreNex.Schemas.Storage;
using IxreNex.WF.Entities;
using IxreNex.WF.Entities.ConfiguracionClases;
using IxreNex.WF.Entities.Enums;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Interfaces;
using SyvaTec.Storage;
using IxreNex.XmlDownload;


namespace IxreNex.WF.ExecuteProcess
{
    public class CompaniesEnable : IProcess
    {

        private string _id;

        public CompaniesEnable(object parameters)
        {
            // Any argument that is not a string throws InvalidCastException here.
            _id = (string)parameters;
        }

        public WebBrowser WBrowser { get; set; }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var result = new ExecuteProcessResult();

            try
            {
                var componentManager = new ComponenteFiscal.ComponentManager();

                // seleccionar empresa, buscar elemento en lista de empresas activas o inactivas

                var company = DataRepoManager.Instance.GetCompany(_id);

                // The element id is "check-" plus the id, for example "check-42"; if none exists
                // the result is null and the next line throws, which is caught and logged.
                var checkElem = WBrowser.Document.GetElementById("check-" + _id);

                var isChecked = checkElem.GetAttribute("checked");

                // Only the exact text "True" counts as checked; any other value triggers enabling.
                if (isChecked != "True")
                {

                    Orchestrator.Instance.EnableCompany(company);

                    var content = HtmlElementExtensions.UpdateCompaniesTable();

                    object[] parameters = new object[] { content };

                    // Calls the page's addRowToTable function with the table HTML as its single
                    // argument.
                    WBrowser.Document.InvokeScript("addRowToTable", parameters);
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and the default result is still returned.
                Logger.Logger.WriteLog(LoggerType.Resguardo, ex.Message, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return result;

        }



    }
}
