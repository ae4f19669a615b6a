/*
 * Builds the download-request table shown in the WebView. It fetches a company's requests and
 * packages at the same time, groups the packages by request, and sums each request's completed
 * documents. The serialized rows are then passed to the page script. Only the frmMain constructor
 * sets _mainForm, which RefreshDownloadRequestsTable reads, so an instance built from
 * IMainFormContext has only the WebView set.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms;
using IxreNex.Logger;
using IxreNex.Models.Storage;
using IxreNex.WF.Forms;
using IxreNex.Common;
using System.Runtime.InteropServices;
using IxreNex.ADD;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Utils;
using System.Collections.Concurrent;
using ClosedXML.Excel;
using IxreNex.Models.Connect;

namespace IxreNex.WF.Services
{
    public partial class DownloadRequestTableManager
    {
        private bool _firstOne = false;

        frmMain _mainForm { get; set; }
        public WebView2 _webView { get; set; }

        WaitForm _waitForm;

        public DownloadRequestTableManager(frmMain frm)
        {
            _mainForm = frm;
            _webView = frm._webViewManager.WebView;


        }

        public DownloadRequestTableManager(IMainFormContext context)
        {
            _webView = context.WebView;
        }

        public async Task RefreshDownloadRequestsTable(Guid companyGuid)
        {
            string rfc = _mainForm.CurrentCompany.CompanyData.RFC;

            // despachar en paralelo
            var TaskAllRequest = _mainForm._clientDownloadProxyRequest
                                       .GetAllRequestByCompany(rfc, companyGuid);

            var TaskPackagesTask = _mainForm._clientDownloadProxyRequest
                                       .GetAllPackagesByCompany(rfc, companyGuid);

            // Esperar a ambos con protección
            IEnumerable<DownloadRequest>? result = null;
            List<DownloadReqPackage>? allPackages = null;

            try
            {
                // Failures of either call are swallowed here; each task's status is checked
                // separately below, so one failing call does not discard the other's result.
                await Task.WhenAll(TaskAllRequest, TaskPackagesTask);
            }
            catch { }

            try
            {
                // Only a completed task's Result is read; a faulted or cancelled task gives null,
                // which triggers one sequential retry below.
                result = TaskAllRequest.Status == TaskStatus.RanToCompletion ? TaskAllRequest.Result : null;
            }
            catch
            {
                result = null;
            }

            if (result == null)
            {
                // If this retry throws, the exception leaves the method and the table is not
                // refreshed.
                result = await _mainForm._clientDownloadProxyRequest.GetAllRequestByCompany(rfc, companyGuid);
            }

            if (result == null) return; // nada que refrescar

            // resultado de Packages

            try
            {
                // A failed packages call is not retried; the rows are then built with empty
                // package lists and zero completed documents.
                allPackages = TaskPackagesTask.Status == TaskStatus.RanToCompletion ? TaskPackagesTask.Result : null;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] - [RefreshDownloadRequestsTable] GetAllPackagesByCompany falló: {ex.Message}");
                allPackages = null; // fallback
            }

            // Agregar en memoria: por requestGuid
            var groupByRequestId = PackageGroupingHelper.GroupByDownloadGuid(allPackages);

            // Construir filas de la tabla con los paquetes
            var rows = new List<TableRowData>();
            foreach (var r in result)
            {
                List<DownloadReqPackage> pkgs;
                // A request with no packages gets an empty list, so its sum below is 0.
                if (groupByRequestId.TryGetValue(r.DownloadGUID, out var list))
                    pkgs = list;
                else
                    pkgs = new List<DownloadReqPackage>();

                // For example, two packages with 3 and 5 completed documents give the request 8.
                int sumDocumentosCompleted = pkgs.Sum(p => p.DocumentosCompletados);


                var row = this.BuildTableRow(r, sumDocumentosCompleted, null, pkgs);

                Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] - [UpdateDownload] Estado UI {row.Progreso} {row.Activa} ");
                rows.Add(row);
            }

            var json = JsonConvert.SerializeObject(rows, Formatting.None);
            // The JSON is inserted directly into the script text, so initializeDatatable receives
            // the rows as a JavaScript array literal; CoreWebView2 must already be initialized.
            await _webView.CoreWebView2.ExecuteScriptAsync($"initializeDatatable({json})");
        }


    }
}
