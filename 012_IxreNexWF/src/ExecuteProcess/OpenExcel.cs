/*
 * Opens a file given as the action argument through Process.Start and reports that no page reload
 * is needed.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace IxreNex.WF.ExecuteProcess
{
    public class OpenExcel : AOpenFiles, IxreNex.WF.Interfaces.IProcess
    {
        private WebBrowser _wbrowser;

        public WebBrowser WBrowser
        {
            get { return _wbrowser; }
            set { _wbrowser = value; }
        }
          
        /// <summary>
        /// Here the IProcess argument carries a file name rather than a company GUID; the returned
        /// document type is always Recibidos.
        /// </summary>
        public IxreNex.WF.Entities.ExecuteProcessResult ExecuteAction(string filename)
        {
            System.Diagnostics.Process.Start(filename);
            var t = new IxreNex.WF.Entities.ExecuteProcessResult();
            t.reloadPage = false;
            t.typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Recibidos;
            return t;
        }
     
    }
}
