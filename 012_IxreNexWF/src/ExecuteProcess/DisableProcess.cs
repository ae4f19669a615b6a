/*
 * Cancels one download request and refreshes the page to show it. The request id comes from the
 * Filtros given at construction and the company from the ExecuteAction argument. After the cancel,
 * the row's status column gets a fixed text and the list is reloaded through BaseLoadListService.
 * The row change is then pushed over SignalR and the confirm dialog is closed by script.
 */
using System;
using System.Windows.Forms;
using SyvaTec.BaseLib.Extensions;
using IxreNex.Logger;
using IxreNex.Schemas;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Entities;
using System.Reflection;
using IxreNex.WF.Interfaces;
using IxreNex.WF.SignalR;
using IxreNex.XmlDownload.Constants;

namespace IxreNex.WF.ExecuteProcess
{
    public class DisableProcess : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }
        string _id;
        readonly Filtros Filtros;

        public DisableProcess(object parameters)
        {
            if (parameters is Filtros f)
            {
                Filtros = f;
                // Without a Filtros argument _id stays null, and Int32.Parse in ExecuteAction then
                // throws into the catch.
                _id = f.Id;
            }
        }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var t = new ExecuteProcessResult();
            try
            {
                var cl = new ComponenteFiscal.ComponentManager();
                var request = IxreNex.XmlDownload.Orchestrator.Instance.GetRequestById(guidCompany, Int32.Parse(_id));
                IxreNex.XmlDownload.Orchestrator.Instance.CancelRequest(request);

                var data = new BaseRefreshListService().CreateTableRowData(request, RequestColumns.Status, "Interrumpido");
                var proc = ProcessFactory.CreateInstance("BaseLoadListService", Filtros);
                proc.WBrowser = WBrowser;
                var result = proc.ExecuteAction(guidCompany.ToString());

                SignalRService.Instance.updateRowInTabletop(data);

                WBrowser.Document.InvokeScript("closeModalConfirmCancel");
                WBrowser.Document.InvokeScript("evUpdateCancel");
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex);
            }
            return t;
        }
    }
}
