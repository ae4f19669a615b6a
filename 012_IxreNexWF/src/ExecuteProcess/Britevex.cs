/*
 * Opens a fixed web address through Process.Start and reports back that the page needs no reload.
 */
using System.Windows.Forms;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class Britevex : IxreNex.WF.Interfaces.IProcess
    {
        private WebBrowser _wbrowser;
        public WebBrowser WBrowser
        {
            get { return _wbrowser; }
            set { _wbrowser = value; }
        }

       public ExecuteProcessResult ExecuteAction(string guidCompany)
       {
            System.Diagnostics.ProcessStartInfo ProcessInfo = new System.Diagnostics.ProcessStartInfo("http://www.britevex.com");
            System.Diagnostics.Process.Start(ProcessInfo);

            var t = new ExecuteProcessResult();

            t.reloadPage = false;
            // The company GUID argument is ignored; the result always asks for no reload and
            // carries the Recibidos document type.
            t.typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Recibidos;
            return t;
        }
    }
}
