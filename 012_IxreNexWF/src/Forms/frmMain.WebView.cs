/*
 * Hosts a WebView2 page in the main form and pushes download data into it.
 * InitializeWebViewManager creates the host controller, wires its progress and page-load events,
 * and retries initialization up to three times. InitializeWebViewForCurrentCompany first fills
 * guidCompany and DSLID from the current company. The other methods serialize requests or
 * documents to JSON and hand them to the page, either as a web message or as a script call. They
 * run that call on the main form's UI thread through BeginInvoke and await a TaskCompletionSource,
 * so the caller resumes only after the call has finished or failed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Services;

namespace IxreNex.WF.Forms;

public partial class frmMain : Form, IDownloadFormHandler
{
    public async Task InitializeWebViewManager()
    {
        try
        {
            DoubleBuffered = true;
            // Turns on double-buffered painting for the form before the WebView control is
            // created.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, value: true);
            _webViewManager = new WebView2HostController(this);
            _webViewManager.ProgressUpdated += UpdateProgress;
            _webViewManager.PageLoaded += WebViewManager_PageLoaded;
            // Wraps UpdateFileContent as a Func<string, Task> so it can be handed to
            // InitializeWebViewAsync as the handler for incoming message strings.
            Func<string, Task> updateFileContentHandler = async delegate (string message)
            {
                await UpdateFileContent(message);
            };
            int intentos = 3;
            bool interfazLista = false;
            // If attempt 1 fails, the loop waits 2000 ms and then reports "1/3". If attempt 2
            // fails, it waits 4000 ms. If attempt 3 fails, it waits 1000 ms and rethrows into the
            // outer catch, which calls HandleVDIError.
            for (int intento = 1; intento <= intentos; intento++)
            {
                try
                {
                    await _webViewManager.InitializeWebViewAsync(updateFileContentHandler);
                    interfazLista = true;
                    break;
                }
                catch (Exception)
                {
                    if (intento == intentos)
                    {
                        await Task.Delay(1000);
                        throw;
                    }
                    await Task.Delay(2000 * intento);
                    UpdateProgress(2, $"Reintentando en entorno virtual ({intento}/{intentos})...");
                }
            }
            // interfazLista is set only on the path that breaks out after a successful
            // InitializeWebViewAsync.
            if (interfazLista)
            {
                await Task.Delay(500);
                UpdateProgress(100, "Interfaz lista en entorno virtual.");
            }
        }
        catch (Exception ex)
        {
            HandleVDIError(ex);
        }
    }

    public async Task InitializeWebViewForCurrentCompany()
    {
        CompaniesData company = CurrentCompany?.CompanyData;
        // Company values are copied only when no company guid is set yet, so an existing guid is
        // kept. A null company leaves both fields unchanged.
        if (guidCompany == Guid.Empty && company != null)
        {
            guidCompany = company.CompanyGuid;
            DSLID = company.DSLID;
        }
        await InitializeWebViewManager();
    }

    public async Task ExportSelectedCompleted(bool correcto, string mensaje)
    {
        // Returns without doing anything if the WebView core has not been created yet.
        if (_webViewManager?.WebView?.CoreWebView2 == null)
        {
            return;
        }
        // The message is escaped so that quotes or backslashes cannot end the JavaScript string
        // literal early. The bool is lowercased because C# writes "True" or "False".
        string mensajeJs = HttpUtility.JavaScriptStringEncode(mensaje ?? string.Empty);
        string script = "exportSelected(" + correcto.ToString().ToLower() + ", \"" + mensajeJs + "\");";
        await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync(script);
    }

    public async Task ReceiveCompanyRequests(IEnumerable<DownloadRequest> requests, List<DownloadReqPackage> packages)
    {
        try
        {
            // Requests are sorted newest Id first. An empty set returns before anything is built
            // or sent.
            List<DownloadRequest> solicitudes = requests.OrderByDescending(x => x.Id).ToList();
            if (!solicitudes.Any())
            {
                return;
            }
            List<TableRowData> filas = new List<TableRowData>();
            DownloadRequestTableManager tableManager = new DownloadRequestTableManager(this);
            foreach (DownloadRequest dat in solicitudes)
            {
                // Adds up DocumentosCompletados over every package whose DownloadGuid matches this
                // request, giving 0 when none match.
                int documentosCompletados = packages.Where(p => p.DownloadGuid == dat.DownloadGUID).Sum(p => p.DocumentosCompletados);
                TableRowData fila = tableManager.BuildTableRow(dat, documentosCompletados, null, null);
                filas.Add(fila);
            }
            string jsonData = JsonConvert.SerializeObject(filas, Formatting.None);
            // The company check uses only the first request in the sorted list, which has the
            // highest Id. The rows are already serialized by this point.
            if (!ShouldProcessDownloadNotification(solicitudes.First().GuidCompany))
            {
                Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] - [ReceiveCompanyRequests] Descartada: empresa no coincide o no abierta.");
                return;
            }
            Form mainForm = GetMainForm();
            if (mainForm == null)
            {
                return;
            }
            // The completion source links the UI-thread callback to this await, so a failure in
            // PostWebMessageAsJson reaches the outer catch.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            mainForm.BeginInvoke(new MethodInvoker(delegate
            {
                try
                {
                    _webViewManager.WebView.CoreWebView2.PostWebMessageAsJson(jsonData);
                    tcs.TrySetResult(true);
                }
                catch (Exception error)
                {
                    tcs.TrySetException(error);
                }
            }));
            await tcs.Task;
        }
        catch (Exception ex)
        {
            ExceptionManager.ManageException(ex, "Fallo en ReceiveCompanyRequests: " + ex.Message, "");
        }
    }

    public async Task UpdateObservableDownload(ObservableDownloadItem item, List<DownloadReqPackage> packages)
    {
        try
        {
            // When no filter exists, a new one is created pointing at this item's request Id, so
            // this item is treated as the observed one.
            if (filtros == null)
            {
                filtros = new CfdiSearchFilters();
                filtros.Id = item.DownloadRequest.Id.ToString();
            }
            await UpdateDownload(item.DownloadRequest, packages);
            // If filtros.Id is not numeric, int.Parse throws, and the empty catch below discards
            // the error.
            if (int.Parse(filtros.Id) == item.DownloadRequest.Id)
            {
                await UpdateRequestTable(item);
            }
            else
            {
                Console.WriteLine($"Omitido no observable {item.DownloadRequest.Id}");
            }
        }
        catch (Exception)
        {
        }
    }

    public async Task UpdateDocumentDetail(ObservableDownloadItem item)
    {
        try
        {
            DownloadRequest request = item?.DownloadRequest;
            DownloadReqDocument document = item?.DownloadReqDocument;
            if (request == null || document == null)
            {
                return;
            }
            // CARGADOADD is shown as a readable label. Every other status is shown by its enum
            // name.
            string estatus = document.EstatusDescarga == ECFDIDownloadStatus.CARGADOADD ? "Cargado al ADD" : Enum.GetName(typeof(ECFDIDownloadStatus), document.EstatusDescarga);
            string documentoJson = JsonConvert.SerializeObject(document, Formatting.None);
            // The serialized document is inserted directly as a JavaScript object literal. The
            // status is passed as a single-quoted string.
            string script = "evDocumentUpdate(" + documentoJson + ", '" + estatus + "');";
            Form mainForm = GetMainForm();
            if (mainForm == null)
            {
                return;
            }
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The delegate is async, so the completion source is set only after ExecuteScriptAsync
            // finishes and not when BeginInvoke returns.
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
        catch (Exception ex)
        {
            ExceptionManager.ManageException(ex, "Fallo en UpdateDocumentDetail: " + ex.Message, "");
        }
    }
}
