/*
 * Refreshes the companies table in the hosted page: it clears the details pane, detaches the main
 * form's request observer, then regenerates the table HTML and pushes it into the page via script.
 */
using System;
using System.Windows.Forms;
using IxreNex.WF.Entities;
using IxreNex.Logger;
using System.Reflection;
using IxreNex.WF.SignalR;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.Schemas;

namespace IxreNex.WF.ExecuteProcess
{
    public class CompaniesListLoad : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var t = new ExecuteProcessResult();

            try
            {
                WBrowser.Document.InvokeScript("ClearDetails");
                ((OrchestratorObserver) frmMain._requestObserver).Unsubscribe();

                var html = HtmlElementExtensions.UpdateCompaniesTable();
                WBrowser.Document.InvokeScript("addRowToTable", new object[] { html });
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex);
            }

            return t;
        }
    }
}
