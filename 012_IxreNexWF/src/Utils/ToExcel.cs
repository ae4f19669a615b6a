using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ClosedXML.Excel;
using IxreNex.Logger;
using IxreNex.WF.Forms;
using IxreNex.Abstractions.Connect;
using IxreNex.Models.Cliente;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Export = IxreNex.Common.Export;

namespace IxreNex.WF.Utils
{
    /// <summary>
    /// Builds a one-sheet workbook of invoices and saves it under a fixed local folder, returning
    /// whether it worked and the file path.
    /// </summary>
    public class ToExcel
    {
        #region Constants

        private const string CurrencyFormat = "$#,##0.00";

        // Local route constant for Excel files
        private const string DefaultExcelDirectory = @"C:\SyvaTecExcel";

        #endregion
        /// <summary>
        /// Form overload that only forwards the form's download proxy, so the export logic can run
        /// against any IHubDownloadService.
        /// </summary>
        public Task<(bool success, string filePath)> ExportToExcelAsync(frmMain frm, Guid pguidCompany, Guid pDownloadGUID, CfdiSearchFilters pFiltros) 
        {
            // Delegar al método que usa el proxy desacoplado, 
            // mapeando el proxy real de client de Forms (_clientDownloadProxyRequest)
            return ExportToExcelAsync(frm._clientDownloadProxyRequest, pguidCompany, pDownloadGUID, pFiltros);
        }

        public async Task<(bool success, string filePath)> ExportToExcelAsync(IHubDownloadService proxy, Guid pguidCompany, Guid pDownloadGUID, CfdiSearchFilters pFiltros)
        {
            // Every failure is caught and logged; on failure the second tuple value carries an
            // error message instead of a path.
            try
            {
                // 1. Request hub data (Proxy is already passed)
                var data = new List<Models.Storage.Descargas.DownloadReqDocument>();

                // When no hub query is needed, data stays empty and the selection filter below
                // starts from an empty list.
                if (Export.CfdiExcelExportBuilder.RequiresDocumentQuery(pFiltros.isSelectAll, pFiltros.uuidExceptions))
                {
                    Export.CfdiExcelExportBuilder.ParseDateRange(pFiltros.fechaInicio, out DateTime? pstrdateInicio, out DateTime? pstrdateFin);

                    // Asks for page 1 with a page size of 9,000,000 so that a single call returns
                    // every matching record.
                    var response = await proxy.GetDownloadDetails(pguidCompany, pDownloadGUID, 1, 9000000, pstrdateInicio, pstrdateFin, pFiltros.tipoDocumento, pFiltros.filterText, pFiltros.sortField, pFiltros.sortOrder);
                    data = response.Records;
                }

                // Filter locally if the user selected specific documents (not select all)
                data = Export.CfdiExcelExportBuilder.FilterBySelection(data, pFiltros.isSelectAll, pFiltros.uuidExceptions);

                // 3. Generate and Export with ClosedXML
                using (var workbook = new XLWorkbook())
                {
                    var worksheet = workbook.Worksheets.Add("Comprobantes");
                    var headers = Export.CfdiExcelExportBuilder.Headers;

                    // Header cells fill row 1, from column 1 onward, so the data rows begin at row
                    // 2.
                    for (int i = 0; i < headers.Length; i++)
                    {
                        worksheet.Cell(1, i + 1).Value = headers[i];
                    }

                    // Data Rows
                    var dataRows = Export.CfdiExcelExportBuilder.BuildRows(data);

                    // Skipped for an empty result, which would otherwise give a currency range
                    // ending above its start (row 2 to row 1).
                    if (dataRows.Count > 0)
                    {
                        // Inserting data
                        worksheet.Cell(2, 1).InsertData(dataRows);

                        // Apply number format for Total column (Column 5)
                        worksheet.Range(2, 5, dataRows.Count + 1, 5).Style.NumberFormat.Format = CurrencyFormat;
                    }

                    // Autofit columns
                    worksheet.Columns().AdjustToContents();

                    // Ensure the directory exists
                    string localDirectory = GetPathExcel();

                    // Build the full path: C:\SyvaTecExcel\Comprobantes_dd_MM_yyyy_HH_mm_ss.xlsx
                    string filePath = Path.Combine(localDirectory, $"Comprobantes_{DateTime.Now:dd_MM_yyyy_HH_mm_ss}.xlsx");
                    workbook.SaveAs(filePath);

                    return (true, filePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(Logger.LoggerType.Error, $"Error en ExportToExcel (ClosedXML): {ex}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
                return (false, "Error al generar el archivo: " + ex.Message);
            }
        }

        #region Methods

        /// <summary>
        /// Retrieves the local folder path for storing Excel files.
        /// If the folder does not exist, it is created automatically.
        /// </summary>
        private string GetPathExcel()
        {
            // CreateDirectory also succeeds when the folder already exists, so a race between
            // exports does not throw here.
            if (!Directory.Exists(DefaultExcelDirectory))
            {
                Directory.CreateDirectory(DefaultExcelDirectory);
            }
            return DefaultExcelDirectory;
        }

        #endregion
    }
}
