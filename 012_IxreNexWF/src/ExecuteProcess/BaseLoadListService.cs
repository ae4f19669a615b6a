/*
 * Holds the Filtros filter object for a list-loading process and exposes its Id through GetId.
 * DisableProcess creates it by name through ProcessFactory, passing its own Filtros, and hands it
 * the same WebBrowser.
 */
using System.Windows.Forms;
using SyvaTec.BaseLib.Extensions;
using SyvaTec.Storage;
using IxreNex.Communication.Enums;
using IxreNex.Communication.Helpers;
using IxreNex.Communication.Communicator.CancellationChecker;
using IxreNex.Logger;
using IxreNex.Schemas;
using IxreNex.WF.Entities;
using IxreNex.XmlDownload;
using IxreNex.WF.SignalR;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.XmlDownload.Constants;
using IxreNex.Schemas.Storage;
using IxreNex.WF.ExecuteProcess.GatewayServices;

namespace IxreNex.WF.ExecuteProcess
{
    public class BaseLoadListService : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }
        readonly string _id;
        readonly Filtros Filtros;

        public BaseLoadListService(object parameters)
        {
            // Any other argument type, including null, leaves both fields null, so GetId then
            // returns null.
            if (parameters is Filtros f)
            {
                Filtros = f;
                _id = f.Id;
            }
        }

        public string GetId()
        {
            return _id;
        }
    }
}
