/*
 * Process contract: ExecuteAction takes a company id string and returns an ExecuteProcessResult,
 * and provider managers add InitProcess(id).
 */
using System.Windows.Forms;
using IxreNex.WF.Entities;

namespace IxreNex.WF.Interfaces
{
    public interface IProviderManager : IProcess
    {
        void InitProcess(string id);
    }

    public interface IProcess
    {
        ExecuteProcessResult ExecuteAction(string guidCompany);
        WebBrowser WBrowser { get; set; }
    }
}
