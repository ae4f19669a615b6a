using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.WF.Forms;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// De dónde viene la descarga que pide la página: un comando de descarga, o uno para completar
    /// comprobantes de correcciones. Es el número que la página manda en value.
    /// </summary>
    public enum CfdiDownloadManagerType
    {
        FromReceivedCommand = 0,
        FromReceivedCommandCorrections = 1
    }

    /// <summary>
    /// Parámetros de la descarga que la página manda en documentType: un JSON con las fechas
    /// (dd/MM/yyyy), emitidos/recibidos, la carpeta y si sólo cancelados; ":NC" al final marca
    /// una empresa sin certificado.
    /// </summary>
    public static class CfdiDownloadParameterExtensions
    {
        public static void SetBasicParameters(this CfdiDownloadParameter parameter, string documentType, Guid guidCompany, bool useHybridDownload)
        {
            string json = (documentType ?? string.Empty).Replace(":NC", string.Empty);
            JObject data = string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);

            parameter.guidCompany = guidCompany;
            parameter.ActionType = ActionType.StartDownload;
            parameter.UseHybridDownload = useHybridDownload;
            parameter.Rfc = (string)data["rfc"] ?? parameter.Rfc;
            parameter.FromDate = ParseDate((string)data["fechaInicial"], parameter.FromDate).Date;
            // The end date covers the whole last day.
            parameter.ToDate = ParseDate((string)data["fechaFinal"], parameter.ToDate).Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            parameter.IncludeEmmited = (bool?)data["emitidos"] ?? false;
            parameter.IncludeReceived = (bool?)data["recibidos"] ?? false;
            parameter.OnlyCancelledItems = (bool?)data["soloCancelados"] ?? false;
            parameter.Directory = (string)data["directorio"] ?? string.Empty;
        }

        /// <summary>
        /// Como SetBasicParameters, para completar una solicitud ya hecha (procesarla).
        /// </summary>
        public static void SetBasicParametersForCorrections(this CfdiDownloadParameter parameter, string documentType, Guid guidCompany, bool useHybridDownload)
        {
            parameter.SetBasicParameters(documentType, guidCompany, useHybridDownload);
            parameter.ActionType = ActionType.ProcessDownload;
        }

        public static void ShowMessage(this CfdiDownloadParameter parameter)
        {
            string tipo = parameter.IncludeEmmited && parameter.IncludeReceived
                ? "emitidos y recibidos"
                : parameter.IncludeReceived ? "recibidos" : "emitidos";
            MessageBox.Show($"Se solicitó la descarga de los comprobantes {tipo} del {parameter.FromDate:dd/MM/yyyy} al {parameter.ToDate:dd/MM/yyyy}.",
                "Descarga", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static DateTime ParseDate(string value, DateTime defaultValue)
        {
            return DateTime.TryParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                ? date
                : defaultValue;
        }
    }

    /// <summary>
    /// Descarga de una empresa sin certificado (":NC"): abre la configuración de la empresa con el
    /// aviso de la FIEL, como cuando la FIEL no sirve para descargar.
    /// </summary>
    public class NoCertificadoManager
    {
        private readonly frmMain _mainForm;

        public NoCertificadoManager(frmMain frm)
        {
            _mainForm = frm;
        }

        public async Task StartNoCertificadoDownload(Guid guidCompany)
        {
            WebView2 webView = _mainForm._webViewManager.WebView;
            await new CompanyProfileService(_mainForm).LoadCompanyProfile(webView, guidCompany);
            await webView.CoreWebView2.ExecuteScriptAsync("configFielError()");
        }
    }

    /// <summary>
    /// La tabla de descargas de la página: muestra cada solicitud en cuanto se pide.
    /// </summary>
    public class DownloadBrowserClient
    {
        private readonly WebView2 _webView;

        public DownloadBrowserClient(WebView2 webView)
        {
            _webView = webView;
        }

        public async Task StartDownloadWebView()
        {
            await _webView.EnsureCoreWebView2Async();
            await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
        }

        public async Task AddDownload(TableRowData row)
        {
            await _webView.CoreWebView2.ExecuteScriptAsync("addRowToDataTable(" + Newtonsoft.Json.JsonConvert.SerializeObject(row) + ")");
        }
    }
}
