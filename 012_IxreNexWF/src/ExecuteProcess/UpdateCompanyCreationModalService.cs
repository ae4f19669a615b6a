/*
 * Runs the migration into companies, then rebuilds the company table HTML and passes it to the
 * hosted page's addRowToTable script function. Migration runs first so the table shows its
 * outcome. An error from either step is logged and a default result is returned.
 */
using System;
using System.Windows.Forms;
using SyvaTec.Storage;
using IxreNex.Logger;
using IxreNex.WF.Entities;
using IxreNex.WF.Entities.ConfiguracionClases;
using IxreNex.WF.ExecuteProcess.CompaniesServices;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    /// <summary>
    /// Servicio para actualizar de forma dinámica los datos contenidos en el modal de creación de una empresa.
    /// </summary>
    internal class UpdateCompanyCreationModalService : IProcess
    {
        public WebBrowser WBrowser { get; set; }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var result = new ExecuteProcessResult();

            try
            {
                MigrationService.StartMigrationToCompanies();
                var content = HtmlElementExtensions.UpdateCompaniesTable();

                object[] parameters = new object[] { content };

                // WBrowser must be assigned by the caller; a null browser or document throws here
                // and is caught below.
                WBrowser.Document.InvokeScript("addRowToTable", parameters);
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Resguardo, ex.Message, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return result;

        }
    }
}
