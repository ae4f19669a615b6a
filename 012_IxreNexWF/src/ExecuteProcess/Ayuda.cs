/*
 * Hands the fixed help address to Process.Start, which on .NET Framework opens it with the default
 * browser. It returns a result asking for a reload with the Unknown document type.
 */
using System.Windows.Forms;
using SyvaTec.Storage;
using IxreNex.WF.Entities;
using IxreNex.WF.Entities.ConfiguracionClases;
using IxreNex.WF.Entities.Enums;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class Ayuda : AOpenFiles, IProcess
    {
        private WebBrowser _wbrowser;

        public WebBrowser WBrowser { get => _wbrowser; set => _wbrowser = value; }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            System.Diagnostics.ProcessStartInfo sinfo = new System.Diagnostics.ProcessStartInfo("https://docs.example/help/index.htm#");
            System.Diagnostics.Process.Start(sinfo);

            ExecuteProcessResult result = new ExecuteProcessResult
            {
                reloadPage = true,
                typeDocuments = (int)RecuperacionCFDI.Unknown,
            };

            return result;
        }
    }
}
