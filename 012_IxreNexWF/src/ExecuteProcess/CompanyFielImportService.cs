/*
 * Holds a string identifier taken from its untyped constructor argument plus the WebBrowser set by
 * IProcess callers.
 */
using System.Windows.Forms;
using FluentSharp.CoreLib;
using SyvaTec.BaseLib.Security;
using SyvaTec.Storage;
using IxreNex.ADD;
using IxreNex.Logger;
using IxreNex.Schemas;
using IxreNex.Schemas.Storage;
using System.Security.Cryptography.X509Certificates;
using Security = SyvaTec.BaseLib.Extensions.SecurityExtensions;


namespace IxreNex.WF.ExecuteProcess
{
    public class CompanyFielImportService : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }
        string _id;
        
        public CompanyFielImportService(object parameters)
        {
            // Throws InvalidCastException for a non-string argument; null leaves the id null.
            _id = (string)parameters;
        }

        
    }
}
