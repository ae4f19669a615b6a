/*
 * Fills the HTML page in a WebBrowser control with download request data. RefreshDownloadTable
 * reads the requests and packages held by frmMain._companyObserver and totals the completed
 * documents for each request. It writes the current company's RFC into the page and passes a JSON
 * list of row data to the page script initializeDatatable. DisplayRequestPanel swaps the request
 * panel's button icon and marks the panel as shown. GetDownloadStatus turns a request's progress
 * value and document counts into a Spanish status text. WBrowser must be set and its document
 * loaded before these methods run.
 */
using System;
using Newtonsoft.Json;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.WF.Entities;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxreNex.Schemas.DownloadServices;
using IxreNex.WF.Interfaces;
using System.Text;
using IxreNex.Schemas.Auditoria;
using IxreNex.XmlDownload.Auditoria;

namespace IxreNex.WF.ExecuteProcess.SATWebService
{
    public partial class BaseRefreshListService
    {
        /// <summary>
        /// Set to true each time a refresh with new rows runs here.
        /// </summary>
        private bool _firstOne = false;
        public System.Windows.Forms.WebBrowser WBrowser { get; set; }

        public void RefreshDownloadTable(bool hasNewRow = false, bool forceDisplay = true)
        {

            // Work happens only when hasNewRow is true, so the default call does nothing;
            // forceDisplay is not read in this method.
            if (hasNewRow)
            {
                _firstOne = hasNewRow;
                StringBuilder sb = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                StringBuilder sb3 = new StringBuilder();
                // Requests are ordered by descending Id, so the newest request comes first in the
                // list sent to the page.
                var request = frmMain._companyObserver.DownloadRequests.Values.OrderByDescending(x => x.Id).ToList();

                // These elements are looked up so the active company's RFC can be written into
                // both the title and the company label.
                HtmlElement rfcdiv = WBrowser.Document.GetElementById("RfcTitle");
                HtmlElement lblcompany = WBrowser.Document.GetElementById("lblCompany");
                HtmlElement menuvisor = WBrowser.Document.GetElementById("mnuvisor");

                if (SyvaTec.Storage.DataRepoManager.Instance.CurrentCompany.HasCompany == true)
                {                   
                    rfcdiv.InnerText = SyvaTec.Storage.DataRepoManager.Instance.CurrentCompany.CompanyData.RFC;
                    lblcompany.InnerText = SyvaTec.Storage.DataRepoManager.Instance.CurrentCompany.CompanyData.RFC;
                }

                var tableRowDatas = new List<TableRowData>();

                foreach (var dat in request)
                {
                    // Packages are matched to their request by DownloadGuid. A request with no
                    // packages gets a downloaded count of 0.
                    var packages = frmMain._companyObserver.DownloadReqPackages.Values.Where(p => p.DownloadGuid == dat.DownloadGUID).ToList();
                    int downloadedCount = packages.Sum(p => p.DocumentosCompletados);
                    var tableRow = CreateTableRowData(dat, downloadedCount, null);
                    tableRowDatas.Add(tableRow);
                }
                // The whole list goes to the page as one JSON string, the only argument to
                // initializeDatatable, so that function must exist in the loaded document.
                String serializedTableRowDatas = JsonConvert.SerializeObject(tableRowDatas);          
                WBrowser.Document.InvokeScript("initializeDatatable", new Object[] {
                        serializedTableRowDatas
                    }); 
            }
        }

        public void DisplayRequestPanel(bool forceDisplay = true)
        {

            // When forceDisplay is false the panel is left unchanged.
            if (!forceDisplay)
                return;

            var element1 = WBrowser.Document.GetElementById("idRequestPanelButton");

            // Each element is changed only if it is found, so a page without the panel is left as
            // it is.
            if (element1 != null)
            {
                element1.InnerHtml = "<em class=\"\"><img src=\"content300/img/icon-cancel2.png\" alt=\"\" /></em>";
            }

            var element2 = WBrowser.Document.GetElementById("idRequestPanel");
            if (element2 != null)
            {
                // AddAttributeValue removes any earlier "show" before it appends one, so repeated
                // calls do not stack the class.
                element2.AddAttributeValue("className", "show");
            }
        }

        private string GetDownloadStatus(DownloadRequest request, int totalDescargados)
        {

            // This default is returned when EstatusDescarga does not parse to EDownloadProgress,
            // or parses to a value with no case below.
            var downloadStatus = "Pendiente";

            // The downloaded count is capped at the total. For example, 12 downloaded with
            // TotalDocumentos 10 displays "10 de 10".
            if (totalDescargados > request.TotalDocumentos)
                totalDescargados = request.TotalDocumentos;
            if (Enum.TryParse(request.EstatusDescarga, out EDownloadProgress status))
            {
                switch (status)
                {
                    case EDownloadProgress.Completado:

                        // With no documents, the text is "Procesando, No se encontraron
                        // documentos" if emitted or received documents are included and their
                        // status is not Ninguno. Otherwise the text is request.Estatus, or
                        // "Procesando" when Estatus is empty.
                        if (request.TotalDocumentos == 0)
                        {
                            if ((request.IncluyeEmitidos && request.EstatusEmitidos != Enums.EstatusDocumentos.Ninguno) || (request.IncluyeRecibidos && request.EstatusRecibidos != Enums.EstatusDocumentos.Ninguno))
                                downloadStatus = "Procesando, No se encontraron documentos";
                            else
                                downloadStatus = !string.IsNullOrEmpty(request.Estatus) ? request.Estatus : "Procesando";
                        }
                        else
                        {
                            // Only the text after the last hyphen of Estatus is kept. For example,
                            // Estatus "Paso 2 - Validando" with 3 of 10 downloaded gives
                            // "Descargando 3 de 10 - Validando".
                            var detail = string.IsNullOrEmpty(request.Estatus) ? "" : " - " + (request.Estatus.Contains("-") ? request.Estatus.Split('-').Last().Trim() : request.Estatus);
                            downloadStatus = $"Descargando {totalDescargados} de {request.TotalDocumentos}{detail}";
                        }
                        break;

                    case EDownloadProgress.DescargaCompleta:
                        downloadStatus = "Descarga Completa, sin documentos";
                        // Counts appear only when the request had documents; otherwise the "sin
                        // documentos" text stays.
                        if (request.TotalDocumentos > 0)
                            downloadStatus = "Descarga Completa " + $"{totalDescargados} de {request.TotalDocumentos}";
                        break;

                    case EDownloadProgress.Error:
                        downloadStatus = "Error de descarga";
                        break;

                    case EDownloadProgress.Interrumpido:
                        downloadStatus = "Interrumpido";
                        break;
                }
            }
            return downloadStatus;
        }
    }
}
