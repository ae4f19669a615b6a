/*
 * Lets the user pick a folder with a FolderBrowserDialog and, only when the dialog returns OK,
 * hands the selected path to the page's setPathSave script; cancelling leaves the page untouched,
 * and the result comes back at its defaults either way.
 */
using System.Windows.Forms;
using IxreNex.Schemas;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
using IxreNex.XmlDownload.PlatformCFDI.Models;

namespace IxreNex.WF.ExecuteProcess
{
    public class FolderPopupManagerService : IProcess
    {
        public WebBrowser WBrowser { get; set; }
        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var result = new ExecuteProcessResult();
            var folderSaveAs = new FolderBrowserDialog();
            if (folderSaveAs.ShowDialog() == DialogResult.OK)
            {
                var parameters = new object[] { folderSaveAs.SelectedPath};
                WBrowser.Document.InvokeScript("setPathSave",parameters);
            }
            return result;
        }
    }
}
