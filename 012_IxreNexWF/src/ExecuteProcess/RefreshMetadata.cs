/*
 * Pushes an updated record of one download to the page. The XmlProgressEventArgs given at
 * construction names the download. ExecuteAction finds it among the orchestrator's downloads for
 * the same FIEL and fills in its document count when that count is zero. It then serializes the
 * record with JavaScriptSerializer and passes it to ChangeMetaData. The result always asks for the
 * request panel to be refreshed and shown.
 */
using FluentSharp.CoreLib;
using System;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.WF.Decorator;
using IxreNex.WF.Entities;
using IxreNex.WF.Framework;
using IxreNex.WF.Interfaces;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Utilities;
using static FluentSharp.CoreLib.Collections_ExtensionMethods_List;
namespace IxreNex.WF.ExecuteProcess
{
    public class RefreshMetadata : IProcess
    {

        public WebBrowser WBrowser { get; set; }
        XmlProgressEventArgs data;
        public RefreshMetadata(XmlProgressEventArgs parameters)
        {
            data = parameters;
        }
        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var result = new ExecuteProcessResult();
            result.RefreshRequestPanel = true;
            result.ForceDisplayRequestPanel = true;
            var downloads= IxreNex.XmlDownload.Orchestrator.Instance.GetAllByRFC(data.Download.FielId);
            var totalInBD= downloads.where(x=>x.Id==data.Download.Id).FirstOrDefault();
            // A stored count of zero is replaced by the number of detail rows from
            // GetDownloadDetails, so the page receives that count instead of zero.
            if (totalInBD.TotalDocumentos == 0)
            {
                var detail = XmlDownload.Orchestrator.Instance.GetDownloadDetails(totalInBD.guidCompany, totalInBD.DownloadGUID);
                totalInBD.TotalDocumentos = detail.count();
            }
            var serializer = new JavaScriptSerializer();
            var jsonData = serializer.Serialize(totalInBD);

            try
            {
                // The serialized jsonData is passed to the page. Script errors are
                // swallowed, so the refresh flags are still returned.
                WBrowser.Document.InvokeScript("ChangeMetaData", new object[] { jsonData });
            }
            catch (Exception ex)
            {
                var result2 = ex.Message;
            }
            return result;

        }
    }
}
