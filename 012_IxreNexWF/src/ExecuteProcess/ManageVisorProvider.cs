/*
 * Declares no members of its own; everything it offers as an IProcess comes from
 * BaseRefreshListService.
 */
using SATScrapper.UserInterface;
using System.Windows.Forms;
using SyvaTec.FormsManager.FormManager;
using SyvaTec.Schemas;
using SyvaTec.Storage;
using IxreNex.Schemas;
using IxreNex.WF.Decorator;
using IxreNex.WF.Entities;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Framework;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class ManageVisorProvider : BaseRefreshListService, IProcess
    {
    }
}
