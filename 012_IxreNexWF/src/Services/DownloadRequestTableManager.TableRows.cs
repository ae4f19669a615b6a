using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Forms;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Filas de la tabla de solicitudes de descarga y la última tabla cargada.
    /// </summary>
    public partial class DownloadRequestTableManager
    {
        /// <summary>
        /// Solicitudes de la última tabla cargada: columna 0 el GUID de la solicitud, 1 su Id.
        /// </summary>
        public static DownloadRequestsTable Download_Requests { get; private set; }

        /// <summary>
        /// Vuelve a cargar la tabla de solicitudes de la empresa abierta; "Dates" muestra las
        /// fechas como año-mes-día, cualquier otro valor como día/mes/año.
        /// </summary>
        public async Task ReloadDownloadRequestTable(string dateFormat)
        {
            // The company is read once up front, so both service calls and the table use the same
            // RFC and GUID even if the open company changes while awaiting.
            string rfc = _mainForm.CurrentCompany.CompanyData.RFC;
            Guid companyGuid = _mainForm.CurrentCompany.CompanyData.CompanyGuid;

            IEnumerable<DownloadRequest> requests = await _mainForm._clientDownloadProxyRequest.GetAllRequestByCompany(rfc, companyGuid);
            // With no requests the method returns before touching the page or Download_Requests,
            // so the previous table and its GUID/Id columns stay as they were.
            if (requests == null)
            {
                return;
            }
            List<DownloadReqPackage> packages = await _mainForm._clientDownloadProxyRequest.GetAllPackagesByCompany(rfc, companyGuid);
            // Packages are keyed by DownloadGUID. A request with no packages gets an empty list
            // below, so its completed count is 0.
            var groupByRequestId = PackageGroupingHelper.GroupByDownloadGuid(packages);

            // Newest first by Id. Both the rows and Download_Requests come from this same list, so
            // row i in the page matches index i of each column.
            var ordered = requests.OrderByDescending(r => r.Id).ToList();
            var rows = new List<TableRowData>();
            foreach (DownloadRequest request in ordered)
            {
                if (!groupByRequestId.TryGetValue(request.DownloadGUID, out var pkgs))
                {
                    pkgs = new List<DownloadReqPackage>();
                }
                rows.Add(BuildTableRow(request, pkgs.Sum(p => p.DocumentosCompletados), dateFormat, pkgs));
            }

            // This is set after every row is built and before the page is updated, so a failure in
            // BuildTableRow leaves the old columns in place.
            Download_Requests = new DownloadRequestsTable(ordered);
            // The JSON array is pasted in as a script literal, and JSON is a valid JavaScript
            // expression.
            await _webView.CoreWebView2.ExecuteScriptAsync($"initializeDatatable({JsonConvert.SerializeObject(rows, Formatting.None)})");
        }

        /// <summary>
        /// Fila de la tabla para una solicitud con los documentos ya completados de sus paquetes.
        /// </summary>
        public TableRowData BuildTableRow(DownloadRequest request, int documentosCompletados, string dateFormat, List<DownloadReqPackage> packages)
        {
            string fecha = dateFormat == "Dates"
                ? request.FechaSolicitud.ToString("yyyy-MM-dd HH:mm")
                : request.FechaSolicitud.ToString("dd/MM/yyyy HH:mm");

            // When neither flag is set the type is shown as "Emitidos".
            string tipo = request.IncluyeEmitidos && request.IncluyeRecibidos
                ? "Emitidos/Recibidos"
                : request.IncluyeRecibidos ? "Recibidos" : "Emitidos";
            if (request.SoloElementosCancelados == true)
            {
                tipo += " Solo cancelados";
            }

            string rango = string.Format("{0:dd/MM/yyyy} - {1:dd/MM/yyyy}", request.FechaInicial, request.FechaFinal);

            string estatus;
            bool terminada = true;
            // El servicio guarda el estado de la solicitud en EstatusDescarga (el número de EDownloadProgress).
            switch (int.TryParse(request.EstatusDescarga, out int estado) ? (EDownloadProgress)estado : request.Progress)
            {
                case EDownloadProgress.COMPLETADO:
                    // A parsed number outside EDownloadProgress falls to the default branch and
                    // shows as a download error. Text that does not parse falls back to
                    // request.Progress.
                    estatus = request.TotalDocumentos == 0
                        ? "Descarga completada , sin documentos"
                        : $"Descarga completada  {documentosCompletados} / {request.TotalDocumentos}";
                    break;
                case EDownloadProgress.CANCELADO:
                    estatus = "Interrumpido";
                    break;
                case EDownloadProgress.INICIO:
                case EDownloadProgress.METADATA:
                case EDownloadProgress.CFDI:
                    terminada = false;
                    // Counts appear only when both are above zero. For example, 0 of 120 still
                    // shows "Procesando".
                    estatus = documentosCompletados > 0 && request.TotalDocumentos > 0
                        ? $"Solicitud procesada {documentosCompletados} / {request.TotalDocumentos}"
                        : "Procesando";
                    break;
                default:
                    estatus = "Error de descarga";
                    break;
            }

            // Emitidos always comes before Recibidos, so both give something like "40/75". Neither
            // gives an empty string.
            var progreso = new List<string>();
            if (request.IncluyeEmitidos)
            {
                progreso.Add(request.ProgressEmitidos.ToString());
            }
            if (request.IncluyeRecibidos)
            {
                progreso.Add(request.ProgressRecibidos.ToString());
            }

            // Metadata counts as present once the total is known or any package reports it. A null
            // package list is accepted here.
            bool tieneMetadata = request.TotalDocumentos > 0 || (packages != null && packages.Any(p => p.MetadataDescargada));

            // "00000" pads to five digits: 42 becomes "00042", while 123456 keeps all six digits.
            return new TableRowData(
                request.Id.ToString("00000"),
                fecha,
                tipo,
                rango,
                estatus,
                string.Join("/", progreso),
                !terminada,
                tieneMetadata);
        }
    }

    /// <summary>
    /// Tabla de solicitudes por columnas: 0 el GUID de cada solicitud, 1 su Id.
    /// </summary>
    public class DownloadRequestsTable
    {
        public List<DownloadRequestsColumn> Columns { get; } = new List<DownloadRequestsColumn>();

        public DownloadRequestsTable(List<DownloadRequest> requests)
        {
            // Values follow the order of the list passed in, which is the row order of the table.
            Columns.Add(new DownloadRequestsColumn("DownloadGUID", requests.Select(r => (object)r.DownloadGUID)));
            Columns.Add(new DownloadRequestsColumn("Id", requests.Select(r => (object)r.Id)));
        }
    }

    public class DownloadRequestsColumn
    {
        public string Name { get; }
        public List<object> Values { get; }

        public DownloadRequestsColumn(string name, IEnumerable<object> values)
        {
            Name = name;
            // ToList runs the lazy Select once, so later changes to the source list do not alter
            // the column.
            Values = values.ToList();
        }
    }
}
