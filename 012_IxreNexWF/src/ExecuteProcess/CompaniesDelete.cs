/*
 * Wraps a string identifier taken from its untyped constructor argument and returns it from GetId,
 * alongside the WebBrowser that IProcess callers set.
 */
using System.Windows.Forms;
using SyvaTec.BaseLib.Security;
using SyvaTec.Storage;
using SyvaTec.BaseLib.Extensions;
using IxreNex.Schemas;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Entities;
using IxreNex.WF.SignalR;
using IxreNex.XmlDownload.Constants;

namespace IxreNex.WF.ExecuteProcess
{
    public class CompaniesDelete : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }
        string _id;

        public CompaniesDelete(object parameters)
        {
            // A non-string argument throws InvalidCastException here; null yields a null id.
            _id = (string)parameters;
        }

        public string GetId()
        {
            return _id;
        }
    }
}
