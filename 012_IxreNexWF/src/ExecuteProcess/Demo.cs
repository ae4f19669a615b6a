/*
 * Launches a fixed executable in a maximized window and returns a result that asks for no page
 * reload.
 */
using System.Windows.Forms;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
using System.Diagnostics;

namespace IxreNex.WF.ExecuteProcess
{
    public class Demo : IxreNex.WF.Interfaces.IProcess
    {
        private WebBrowser _wbrowser;
        public WebBrowser WBrowser
        {
            get { return _wbrowser; }
            set { _wbrowser = value; }
        }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            //init demo

            var ProcessInfo = new ProcessStartInfo("Winword.exe");
            ProcessInfo.WindowStyle = ProcessWindowStyle.Maximized;
            Process.Start(ProcessInfo);

            var t = new ExecuteProcessResult();

            t.reloadPage = false;
            // The company GUID argument is unused; the document type is always Emitidos here.
            t.typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Emitidos;
            return t;
        }
    }
}
