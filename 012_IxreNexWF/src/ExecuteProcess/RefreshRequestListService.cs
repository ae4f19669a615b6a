/*
 * Refreshes the download request table for the current company. With a company selected it flags
 * RefreshRequestPanel and calls the base class's RefreshDownloadTable(true, false). With none
 * selected, the default result comes back unchanged. Any exception is shown in an information box
 * rather than thrown.
 */
using System;
using SyvaTec.Storage;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
using System.Windows.Forms;
using IxreNex.WF.Framework;
using IxreNex.WF.Decorator;
using IxreNex.WF.ExecuteProcess.SATWebService;

namespace IxreNex.WF.ExecuteProcess
{
    public class RefreshRequestListService : BaseRefreshListService, IProcess
    {
        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var result = new ExecuteProcessResult();
            try
            {
                var hasCompany = DataRepoManager.Instance.CurrentCompany.HasCompany;
                if (hasCompany)
                {
                    result.RefreshRequestPanel = true;
                    RefreshDownloadTable(true, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return result;
        }
    }
}
