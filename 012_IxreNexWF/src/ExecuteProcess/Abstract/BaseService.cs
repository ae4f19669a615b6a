/*
 * Base for processes tied to a WebBrowser: ExecuteAction passes the company identifier to the
 * subclass's _ExecuteAction and returns its result unchanged, while WBrowser only stores whatever
 * browser a caller assigns.
 */
namespace IxreNex.WF.ExecuteProcess.Abstract
{
    using System.Windows.Forms;

    using IxreNex.WF.Entities;
    using IxreNex.WF.Interfaces;

    public abstract class BaseService : IProcess
    {
        private WebBrowser _wbrowser;

        public WebBrowser WBrowser
        {
            get => _wbrowser;
            set => _wbrowser = value;
        }

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            ExecuteProcessResult result = _ExecuteAction(guidCompany);
            return result;
        }

        public abstract ExecuteProcessResult _ExecuteAction(string guidCompany);
    }
}
