/*
 * Static helpers that build the HTML and JSON used by the WebBrowser pages. AddAttributeValue
 * appends a value to an element attribute without repeating it. UpdateCompaniesTable joins the
 * stored companies with the orchestrator's status for each company and returns JSON rows that
 * carry ready-made button markup. GenerateMetadataTable fills a DataTable with one row per
 * document and serializes it to JSON. Each row's checked flag comes from the select-all mode and a
 * list of UUID exceptions. Receipt type codes are mapped to display names.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Windows.Forms;
using FluentSharp.CoreLib;
using Newtonsoft.Json.Linq;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.WF.Entities;
using IxreNex.XmlDownload.Orquestador;
namespace IxreNex.WF.ExecuteProcess.SATWebService
{
    public static class HtmlElementExtensions
    {
        public static void AddAttributeValue(this HtmlElement htmlElement, string attribute, string value)
        {
            // A null, empty or whitespace attribute name leaves the element unchanged.
            if (string.IsNullOrWhiteSpace(attribute))
                return;

            string att = htmlElement.GetAttribute(attribute);

            // When the attribute is absent, the value becomes its entire content.
            if (att == null)
            {
                att = value;
            }
            else
            {
                // Every occurrence of value is removed as a substring, then value is appended
                // after a space. For example, "btn show" plus "show" becomes "btn  show".
                att = att.Replace(value, "");
                att = att + " " + value;
            }

            htmlElement.SetAttribute(attribute, att);
        }


        public static string UpdateCompaniesTable()
        {
            var companies = SyvaTec.Storage.DataRepoManager.Instance.GetAllCompanies();
            var req = IxreNex.XmlDownload.Orchestrator.Instance.GetOverallRequestStatus();
            // This is an inner join on the company GUID as text. A company with no status entry
            // whose CompanyGuid text matches produces no row.
            var data = companies.Join(req, a => a.CompanyGuid.ToString(), b => b.CompanyGuid, (a, b) =>
            {

                var Id = a.Id;
                var CompanyGuid = a.CompanyGuid;
                var Favorite = a.EsFavorita;
                var Nombre = a.Nombre;
                var RFC = a.RFC;
                var DSLID = a.DSLID;
                var lastRequestOnProcess = b.lastRequestOnProcess;
                // An unset date prints as 01/01/0001 and is shown as empty text.
                var lastRequestDate = b.lastRequestDate.ToString("dd/MM/yyyy") != "01/01/0001" ? b.lastRequestDate.ToString("dd/MM/yyyy") : "";
                // For inactive companies, both buttons get the disabled attribute and class. The
                // download button carries "RFC/guid" with the RFC HTML-encoded.
                var buttons = $"<button title=\"Abrir\" {(a.EsActiva ? " " : "disabled")}   id=\"{a.CompanyGuid}\" onclick=\"bootbox.hideAll();\" class = \"transparent-button {(a.EsActiva ? " " : "disabled")}\"><img id=\"{a.CompanyGuid}\" src=\"content300/img/icon-company15.png\" alt=\"\" /></button> ";
                var downloadButton = $"<button title=\"Descargar\" {(a.EsActiva ? " " : "disabled")}  data-providertype=\"ManageDownloaderProvider\" data-documenttype=\"{System.Web.HttpUtility.HtmlEncode(a.RFC)}/{a.CompanyGuid}\" class = \"transparent-button {(a.EsActiva ? " " : "disabled")}\"> <img  data-providertype=\"ManageDownloaderProvider\" data-documenttype=\"{System.Web.HttpUtility.HtmlEncode(a.RFC)}/{a.CompanyGuid}\" src=\"content300/img/icon-cloud-download15.png\" />   </button>";
                // Etiquedas holds both buttons' HTML. Rows are sorted with favorites first, then
                // by RFC, then by Nombre.
                return new { Id, CompanyGuid, Favorite, Nombre, RFC, DSLID, lastRequestOnProcess, lastRequestDate, Etiquedas = (buttons + String.Format(downloadButton)), a.EsActiva, a.TieneFIEL };
            }).OrderByDescending(x => x.Favorite).ThenBy(x => x.RFC).ThenBy(x => x.Nombre).ToList();

            var serializedTableRowDatas = JsonConvert.SerializeObject(data,
                            Newtonsoft.Json.Formatting.None);

            return serializedTableRowDatas;
        }

        /// <summary>
        /// With isSelectAll, a row is checked unless its UUID is in uuidExceptions. Without it,
        /// only the listed UUIDs are checked. If listDocuments is null, the JSON has no rows.
        /// </summary>
        public static string GenerateMetadataTable(List<DownloadReqDocument> listDocuments,bool isSelectAll,List<string> uuidExceptions)
        {

            System.Data.DataTable dataTable = new System.Data.DataTable();
            // Column order must match the order of the values in each Rows.Add call below.
            dataTable.Columns.Add("Checked");
            dataTable.Columns.Add("Fecha_emision");
            dataTable.Columns.Add("Estado");
            dataTable.Columns.Add("Fecha_Cancelacion");
            dataTable.Columns.Add("Origen");
            dataTable.Columns.Add("Tipo");
            dataTable.Columns.Add("RFC");
            dataTable.Columns.Add("Total");
            dataTable.Columns.Add("UUID");
            dataTable.Columns.Add("Descargado");
            dataTable.Columns.Add("ver_mas");
            dataTable.Columns.Add("Process");
            dataTable.Columns.Add("Responsable");
            dataTable.Columns.Add("Reference");
            dataTable.Columns.Add("Observations");

            if (listDocuments.isNotNull())
            {
                foreach (var doc in listDocuments)
                {
                    // Unrecognized type codes produce an empty Tipo.
                    var tipo = mapTypeToString(doc.EfectoComprobante);

                    if (isSelectAll)
                    {
                        // UUIDs are compared as exact strings. Fecha_Cancelacion receives the raw
                        // nullable date, and ver_mas is always empty.
                        dataTable.Rows.Add(!uuidExceptions.Contains(doc.Uuid.ToString()), doc.FechaEmision.ToString("dd/MM/yyyy HH:mm"),
                        doc.FechaCancelacion.HasValue ? "Cancelado" : "Vigente", doc.FechaCancelacion, doc.EsEmitidos ? "Emitido" : "Recibido", tipo, doc.RfcEmisor,
                         doc.Monto, doc.Uuid, doc.EstatusDescargaVisualizado, "",doc.Proceso,doc.Responsable,doc.Referencia,doc.Observaciones);
                    }
                    else
                    {
                        dataTable.Rows.Add(uuidExceptions.Contains(doc.Uuid.ToString()), doc.FechaEmision.ToString("dd/MM/yyyy HH:mm"),
                        doc.FechaCancelacion.HasValue ? "Cancelado" : "Vigente", doc.FechaCancelacion, doc.EsEmitidos ? "Emitido" : "Recibido", tipo, doc.RfcEmisor,
                         doc.Monto, doc.Uuid, doc.EstatusDescargaVisualizado, "",doc.Proceso, doc.Responsable, doc.Referencia, doc.Observaciones);
                    }


                }
            }

            String serializedDataTable = JsonConvert.SerializeObject(dataTable);

            return serializedDataTable;
        }
        /// <summary>
        /// Accepts a single-letter code or the full name, with or without the accent for Nómina.
        /// Any other value, null included, maps to an empty string.
        /// </summary>
        private static string mapTypeToString(string TypeChar)
        {
            switch (TypeChar)
            {
                case "P":
                case "Pago":
                    return "Pago";
                case "I":
                case "Ingreso":
                    return "Ingreso";
                case "E":
                case "Egreso":
                    return "Egreso";
                case "T":
                case "Traslado":
                    return "Traslado";
                case "N":
                case "Nomina":
                case "Nómina":
                    return "Nómina";
                default:
                    return "";
            }
        }

    }


}
