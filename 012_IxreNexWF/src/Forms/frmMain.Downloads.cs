using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Services;
using IxreNex.WF.Utils;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Descargas de la ventana principal: lo que el servicio empuja y lo que la página pide de las
    /// solicitudes de la empresa abierta.
    /// </summary>
    public partial class frmMain : Form, IDownloadFormHandler
    {
        public async Task UpdateDownload(DownloadRequest request, List<DownloadReqPackage> packages)
        {
            // Notifications for a company other than the open one are dropped.
            if (request == null || !ShouldProcessDownloadNotification(request.GuidCompany))
            {
                return;
            }
            // Only this request's packages are kept, and null gives none. The completed count is
            // their sum: packages with 40 and 25 completed give 65.
            List<DownloadReqPackage> paquetes = packages?.Where(p => p.DownloadGuid == request.DownloadGUID).ToList() ?? new List<DownloadReqPackage>();
            TableRowData row = new DownloadRequestTableManager(this).BuildTableRow(request, paquetes.Sum(p => p.DocumentosCompletados), null, paquetes);
            await EvUpdateDownloadRecord(row);
        }

        public async Task EvUpdateDownloadRecord(TableRowData row)
        {
            if (row == null)
            {
                return;
            }
            // The row goes into the call as a JSON literal, so the page function receives an
            // object.
            await RunScriptAsync("evUpdateDownloadRecord(" + JsonConvert.SerializeObject(row, Formatting.None) + ");");
        }

        public async Task UpdateMasterAndDetail(CFDIDownloadedEventArgs item)
        {
            // A Sender carrying a DownloadRequest takes precedence over Request.
            if (item?.Sender?.DownloadRequest != null)
            {
                await UpdateObservableDownload(item.Sender, item.Packages);
            }
            else if (item?.Request != null)
            {
                await UpdateDownload(item.Request, item.Packages);
            }
        }

        public async Task RefreshDetailIfCurrentRequest(ObservableDownloadItem item, List<DownloadReqPackage> packages)
        {
            // The Id is compared as text, so filtros.Id must hold the same form that
            // DownloadRequest.Id.ToString() gives.
            if (item?.DownloadRequest == null || filtros == null || filtros.Id != item.DownloadRequest.Id.ToString())
            {
                return;
            }
            await UpdateRequestTable(item);
        }

        /// <summary>
        /// Vuelve a cargar el detalle de la solicitud que la página muestra.
        /// </summary>
        private async Task UpdateRequestTable(ObservableDownloadItem item)
        {
            if (filtros == null || !ShouldProcessDownloadNotification(item.DownloadRequest.GuidCompany))
            {
                return;
            }
            try
            {
                // The reload uses the open company and filtros.Id, not the item's values. The
                // guard above ensures both refer to the same company.
                await new DownloadRequestDetailsManager(this).LoadRequestDetailsAsync(guidCompany, filtros.Id, filtros);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
            }
        }

        public void OnFielValidatorErrorAsync(HashSet<FielErrorDownloadAutomatic> errors)
        {
            if (errors == null)
            {
                return;
            }
            foreach (FielErrorDownloadAutomatic error in errors)
            {
                string message = $"No se pudo descargar automáticamente para {error.Rfc}: revise su FIEL.";
                // The message is JavaScript-encoded because it sits inside single quotes in the
                // script. The call is not awaited, so script errors are not observed here. Each
                // error shows its own snackbar for 8000 ms.
                _ = RunScriptAsync("showsnackbar('" + HttpUtility.JavaScriptStringEncode(message) + "', 'error', 8000);");
            }
        }

        /// <summary>
        /// Inicia la descarga que la página pide para la empresa abierta.
        /// </summary>
        private void ManageDownloadFormShow(string documentType, string value)
        {
            // BeginInvoke only queues the work, so this returns before the download starts. A
            // disposed form runs nothing.
            GetMainForm()?.BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    var cfdiDownloadManager = new CfdiDownloadManager(this, documentType, value);
                    cfdiDownloadManager.StartCfdiDownload(guidCompany);
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                }
            }));
        }

        /// <summary>
        /// Búsqueda completa: se piden al SAT también los comprobantes cancelados.
        /// </summary>
        public bool UseComprehensiveSearch()
        {
            // Always true: every search includes cancelled documents.
            return true;
        }

        private async Task RunScriptAsync(string script)
        {
            Form mainForm = GetMainForm();
            // While the page is not ready the script is dropped, not queued.
            if (mainForm == null || _webViewManager?.WebView?.CoreWebView2 == null)
            {
                return;
            }
            var tcs = new TaskCompletionSource<bool>();
            // The script runs on the UI thread. The TaskCompletionSource hands its completion or
            // exception back, so awaiting below rethrows script failures to the caller.
            mainForm.BeginInvoke(new MethodInvoker(async delegate
            {
                try
                {
                    await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync(script);
                    tcs.TrySetResult(true);
                }
                catch (Exception error)
                {
                    tcs.TrySetException(error);
                }
            }));
            await tcs.Task;
        }
    }
}
