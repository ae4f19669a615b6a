/*
 * Implements IProcess with only the settable WebBrowser that callers assign before running a
 * process, so it keeps no state of its own.
 */
using SyvaTec.BaseLib.Extensions;
using IxreNex.XmlDownload;
using System.Windows.Forms;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.XmlDownload.Extensions;
using IxreNex.XmlDownload.Constants;
using IxreNex.Schemas.Storage;
using SyvaTec.Storage;
using FluentSharp;

namespace IxreNex.WF.ExecuteProcess
{
    public class ExtraParameterHandler: IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }

    }
}
