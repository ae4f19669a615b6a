using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.WF.Communication;
using IxreNex.WF.Forms;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.ADD;
using IxreNex.Models;
using WF = IxreNex.WF.Forms;
using System.Runtime.InteropServices;
namespace IxreNex.WF.Services;
/// <summary>
/// Builds the download request for one company and hands it to the download engine. The mode parsed
/// in the constructor picks the flow, and DocumentType carries extra flags such as ":NC".
/// </summary>
public class CfdiDownloadManager
{
    private string DocumentType { get; set; }
    private CfdiDownloadManagerType cfdiDownloadManagerType { get; set; }
    private WebView2 _webView { get; set; }
    private frmMain _mainForm { get; set; }
    private CompanyServiceProxy _clientCompanyProxy;
    private DownloadServiceProxy _clientDownloadProxy;
    private static int _optimisticCounter = 0;
    #region Constructor

    public CfdiDownloadManager(frmMain frm, string documentType, string value)
    {
        _mainForm = frm;
        _webView = _mainForm._webViewManager.WebView;
        _clientCompanyProxy = _mainForm._clientCompanyProxyRequest;
        _clientDownloadProxy = _mainForm._clientDownloadProxyRequest;
        DocumentType = documentType;
        // int.Parse throws FormatException on a non-numeric value and OverflowException on one out
        // of int range. A number that matches no enum member is still accepted, and
        // StartCfdiDownload then does nothing for it.
        cfdiDownloadManagerType = (CfdiDownloadManagerType)int.Parse(value);
    }
    #endregion

    #region METODOS SINCRÓNICOS
    /// <summary>
    /// async void, so callers cannot await it. An exception thrown after the first await goes to
    /// the synchronization context, not to the caller.
    /// </summary>
    public async void StartCfdiDownload(Guid guidCompany)
    {
        var cfdiDownloadParameter = new CfdiDownloadParameter();
        WaitForm frmWaitForm = new WaitForm();

        // Verificar si es un comando de "Sin Certificado" desde vFel
        if (cfdiDownloadManagerType == CfdiDownloadManagerType.FromReceivedCommand)
        {
            string documentTypeString = DocumentType ?? "";
            // The ":NC" check runs before the switch. That request goes only through the
            // no-certificate flow and never reaches the optimistic row or ProcessDownload.
            if (documentTypeString.Contains(":NC"))
            {
                // Sin certificado usa el flujo local y puede esperar mientras el usuario captura su información.
                NoCertificadoManager noCertificadoManager = new NoCertificadoManager(_mainForm);
                await noCertificadoManager.StartNoCertificadoDownload(guidCompany);
                return; // Salir después de manejar el certificado
            }
        }

        switch (cfdiDownloadManagerType)
        {
            case CfdiDownloadManagerType.FromReceivedCommand:// Obtiene comprobantes desde motor de visualización
                frmWaitForm = new WaitForm();
                frmWaitForm.Show();
                cfdiDownloadParameter.SetBasicParameters(DocumentType, guidCompany, _mainForm.UseComprehensiveSearch());
                frmWaitForm.Close();
                cfdiDownloadParameter.ShowMessage();
                var myclient = WF.Communication.AuthenticationServiceProxy.GetProxy();
                await _mainForm._browserClient.StartDownloadWebView();
                _webView.Visible = false;
                // The placeholder row is added before any server answer so the list shows the
                // request at once. AddDownload is not awaited, so a failure there is not seen
                // here.
                var optimisticRow = BuildOptimisticRow(cfdiDownloadParameter);
                _ = _mainForm._browserClient.AddDownload(optimisticRow);
                myclient.Close();

                // PROTECCIÓN: Si el servidor es remoto, no ejecutar ProcessDownload.
                // ProcessDownload es una operación del motor de descarga que corre en la máquina local.
                // Si ya se creó el job en el cloud (como respaldo), omitimos esta llamada.
                if (Global.dummyAuth_WithCloudSuccess)
                {
                    OLogger.Get("CfdiDownloadManager").Info(
                        "[ProcessDownload] Omitido: servidor remoto activo. " +
                        "La descarga local se está ejecutando en background como respaldo.");
                    break;
                }

                // This runs on the thread pool and is not awaited, so the UI is not held up.
                // Errors are caught inside because nothing observes the task.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await _clientDownloadProxy.ProcessDownload(cfdiDownloadParameter);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, MethodBase.GetCurrentMethod()?.ToString() + "Error interno: " + ex.Message, "");
                    }
                });

                break;
            case CfdiDownloadManagerType.FromReceivedCommandCorrections:// Para descargar de completar CFDI para correcciones
                frmWaitForm = new WaitForm();
                frmWaitForm.Show();
                cfdiDownloadParameter.SetBasicParametersForCorrections(DocumentType, guidCompany, _mainForm.UseComprehensiveSearch());
                // Hybrid mode is always off here, whatever SetBasicParametersForCorrections set.
                cfdiDownloadParameter.UseHybridDownload = false; // Deshabilitar modo híbrido para correcciones, se hara siempre por el cloud
                frmWaitForm.Close();
                cfdiDownloadParameter.ShowMessage();
                myclient = WF.Communication.AuthenticationServiceProxy.GetProxy();
                await _mainForm._browserClient.StartDownloadWebView();
                _webView.Visible = false;
                optimisticRow = BuildOptimisticRow(cfdiDownloadParameter);
                _ = _mainForm._browserClient.AddDownload(optimisticRow);
                myclient.Close();

                // Protección: ProcessDownload solo corre en servidor local (Computer Download)
                // Los comandos start/export pueden ser cloud completo o Computer Download
                if (Global.dummyAuth_WithCloudSuccess &&
                    (cfdiDownloadParameter.ActionType == ActionType.StartDownload ||
                     cfdiDownloadParameter.ActionType == ActionType.ProcessDownload))
                {
                    OLogger.Get("CfdiDownloadManager").Info(
                        $"[ProcessDownload] Omitido: servidor remoto activo. ActionType: {cfdiDownloadParameter.ActionType}. " +
                        "La descarga local se está ejecutando en background como respaldo.");
                    break;
                }

                // This is awaited inline, unlike the other branch, so an exception escapes the
                // async void method.
                await _clientDownloadProxy.ProcessDownload(cfdiDownloadParameter);
                break;
        }
    }

    /// <summary>
    /// Construye una fila optimistamente para visualizacion inmediata en la tabla de descargas
    /// mientras se espera la respuesta del webview. Esto da feedback instantaneo al usuario.
    /// </summary>
    private TableRowData BuildOptimisticRow(CfdiDownloadParameter config)
    {
        // El request puede formatear InvoiceType como comunes/otros; usa IDs y dispara solo el tipo solicitado.
        var invoiceType = config.IncludeEmmited && config.IncludeReceived
            ? "Emitidos/Recibidos"
            : config.IncludeReceived ? "Recibidos" : "Emitidos";
        // The suffix is appended, so "Recibidos" becomes "Recibidos Solo cancelados".
        if (config.OnlyCancelledItems)
        {
            invoiceType += " Solo cancelados";
        }
        // Both ends use dd/MM/yyyy, for example "01/03/2024 - 31/03/2024".
        var dateRange = string.Format("{0:dd/MM/yyyy} - {1:dd/MM/yyyy}",
            config.FromDate, config.ToDate);

        // Interlocked keeps the ids unique across threads: "-----1", "-----2", and so on. The
        // counter is static, so the ids keep rising across instances for the life of the process.
        var id = "-----" + Interlocked.Increment(ref _optimisticCounter);
        return new TableRowData(
            id,
            DateTime.Now.ToString("dd/MM/yyyy HH:mm"),
            invoiceType,
            dateRange,
            "Procesando",
            string.Format("{0}", EDownloadProgress.INICIO),
            Global.DownloadOfflineIsEnabled,
            false);
    }

    #endregion
    #region METODOS ASÍNCRONOS
    #endregion
}
