/*
 * Parses responses from the portal's ASP.NET pages with HtmlAgilityPack and regular expressions,
 * and holds no instance state. ExtractFormFields and ExtractViewStateFromAjax collect input
 * name/value pairs; the latter reads pipe-delimited AJAX delta entries first and falls back to
 * hidden inputs in the HTML. ExtractMetadata narrows an UpdatePanel delta to the panel holding the
 * results table, reads each qualifying row by fixed cell positions into a SatMetadataResult, and
 * turns onclick handlers in cell 18 into download links. Relative XML and printed-representation
 * paths get PORTAL_BASE prepended, while acknowledgement links are kept as written.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using System.Runtime.CompilerServices;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Parser DOM y extracción de RegEx para las respuestas del portal SAT
    /// </summary>
    public class SatHtmlParser
    {
        /// <summary>
        /// Ends in a slash, so relative paths captured from the XML and printed-representation
        /// handlers are appended directly.
        /// </summary>
        private const string PORTAL_BASE = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
        /// <summary>
        /// Also serves as the marker that decides whether an extracted update panel is accepted.
        /// </summary>
        private const string TABLE_ID = "ctl00_MainContent_tblResult";

        private static readonly Dictionary<string, string> ColumnMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Folio Fiscal", "Uuid" },
            { "RFC Emisor", "RfcEmisor" },
            { "Nombre o Raz\u00f3n Social del Emisor", "NombreEmisor" },
            { "RFC Receptor", "RfcReceptor" },
            { "Nombre o Raz\u00f3n Social del Receptor", "NombreReceptor" },
            { "Fecha de Emisi\u00f3n", "FechaEmision" },
            { "Fecha de Certificaci\u00f3n", "FechaCertificacion" },
            { "PAC que Certific\u00f3", "PacCertifico" },
            { "Total", "Total" },
            { "Efecto del Comprobante", "EfectoComprobante" },
            { "Estado del Comprobante", "EstadoComprobante" },
            { "Estatus de cancelaci\u00f3n", "EstatusCancelacion" },
            { "Estatus de Proceso de Cancelaci\u00f3n", "EstatusProcesoCancelacion" },
            { "Fecha de Solicitud de la Cancelaci\u00f3n", "FechaSolicitudCancelacion" },
            { "Fecha de Cancelaci\u00f3n", "FechaDeCancelacion" },
        };

        /// <summary>
        /// Extrae campos del formulario ASP.NET (entrada al portal)
        /// </summary>
        public Dictionary<string, string> ExtractFormFields(string html)
        {
            // Names are case-sensitive; empty input or a page with no named inputs yields an empty
            // dictionary, never null.
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(html)) return fields;

            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            // Only input elements inside a form are read, not select or textarea elements;
            // SelectNodes returns null when nothing matches.
            var viewState = doc.DocumentNode.SelectNodes("//form//input[@name]");
            if (viewState == null) return fields;

            foreach (var node in viewState)
            {
                string name = node.GetAttributeValue("name", "");
                string value = node.GetAttributeValue("value", "");

                // Skips nameless inputs, names starting with ctl00$MainContent$Btn, and
                // seleccionador, so the result holds no button value.
                if (!string.IsNullOrEmpty(name) &&
                    !name.StartsWith("ctl00$MainContent$Btn", StringComparison.Ordinal) &&
                    name != "seleccionador")
                {
                    // A repeated name keeps its last value; a missing value attribute becomes an
                    // empty string.
                    fields[name] = value;
                }
            }

            return fields;
        }

        /// <summary>
        /// Extrae __VIEWSTATE, __EVENTVALIDATION desde respuesta AJAX de ASP.NET
        /// </summary>
        public Dictionary<string, string> ExtractViewStateFromAjax(string ajaxResponse)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(ajaxResponse)) return fields;

            // For |hiddenField|__VIEWSTATE|abc| this captures __VIEWSTATE and abc; a value cannot
            // contain a pipe, and a repeated name keeps its last value.
            var pattern = @"\|hiddenField\|(__[A-Z_]+)\|([^|]*)\|";
            foreach (Match m in Regex.Matches(ajaxResponse, pattern))
            {
                if (m.Groups.Count >= 3)
                    fields[m.Groups[1].Value] = m.Groups[2].Value;
            }

            // With no hiddenField entries, as in a full page, the three standard hidden inputs are
            // looked up by id instead; any that are absent are left out.
            if (fields.Count == 0)
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(ajaxResponse);

                var vs = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']");
                if (vs != null) fields["__VIEWSTATE"] = vs.GetAttributeValue("value", "");

                var ev = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']");
                if (ev != null) fields["__EVENTVALIDATION"] = ev.GetAttributeValue("value", "");

                var vsg = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']");
                if (vsg != null) fields["__VIEWSTATEGENERATOR"] = vsg.GetAttributeValue("value", "");
            }

            return fields;
        }

        /// <summary>
        /// Extrae metadatos de la tabla HTML ctl00_MainContent_tblResult.
        /// Maneja respuestas del portal SAT que pueden venir como UpdatePanel AJAX
        /// con extractos codificados por longitud (formato ASP.NET Delta).
        /// </summary>
        public List<SatMetadataResult> ExtractMetadata(string html)
        {
            var results = new List<SatMetadataResult>();
            if (string.IsNullOrEmpty(html)) return results;

            // Si la respuesta es un UpdatePanel AJAX, extraer el panel relevante por longitud.
            html = ExtractUpdatePanelContent(html);

            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);

            var table = doc.DocumentNode.SelectSingleNode($"//table[@id='{TABLE_ID}']");
            if (table == null) return results;

            // Only direct children of the table or of its tbody are taken, so rows of nested
            // tables are excluded.
            HtmlNodeCollection dataRows = table.SelectNodes("./tr | ./tbody/tr");
            if (dataRows == null || dataRows.Count == 0)
            {
                // Fallback: any row anywhere in the document with ten or more td cells, which may
                // lie outside the results table.
                dataRows = doc.DocumentNode.SelectNodes("//tr[count(./td) >= 10]");
                if (dataRows == null || dataRows.Count == 0) return results;
            }
            else
            {
                // Copies every matched row, in order, into a collection whose parent is the table;
                // filtering happens in the loop.
                var dataRowsOnly = new HtmlNodeCollection(table);
                for (int i = 0; i < dataRows.Count; i++)
                    dataRowsOnly.Add(dataRows[i]);
                dataRows = dataRowsOnly;
            }

            for (int i = 0; i < dataRows.Count; i++)
            {
                var row = dataRows[i];
                // This is null for rows without td cells, such as th header rows; the check below
                // runs before any GetCellText call.
                var cells = row.SelectNodes("./td");

                string GetCellText(int idx) => idx < cells.Count ? cells[idx].InnerText.Trim() : "";

                // A twelve-cell row passes here with empty fields from index 12 on, then is
                // dropped by the nineteen-cell check.
                if (cells == null || cells.Count < 10) continue;

                var item = new SatMetadataResult();
                // Cell 0 is not read; a row with an empty UUID in cell 1 is skipped.
                item.Uuid = GetCellText(1);
                if (string.IsNullOrEmpty(item.Uuid)) continue;

                item.RfcEmisor = GetCellText(2);
                item.NombreEmisor = GetCellText(3);
                item.RfcReceptor = GetCellText(4);
                item.NombreReceptor = GetCellText(5);
                item.FechaEmision = GetCellText(6);
                item.FechaCertificacion = GetCellText(7);
                item.PacCertifico = GetCellText(8);
                item.Total = GetCellText(9);
                item.EfectoComprobante = GetCellText(10);
                item.EstadoComprobante = GetCellText(11);
                // Cells 12, 13 and 16 are not read.
                item.EstatusCancelacion = GetCellText(14);
                item.FechaSolicitudCancelacion = GetCellText(15);
                item.FechaDeCancelacion = GetCellText(17);

                // Cell 18 holds the action links, so a row with fewer than 19 cells is skipped.
                if (cells.Count < 19) continue;
                var lastCell = cells[18];
                // Both lookups search only the action cell by span id; a missing span or a handler
                // that does not match gives null.
                item.UrlDescargaXml = ExtractDownloadUrl(lastCell, "BtnDescarga");
                item.UrlDescargaPdf = ExtractPdfUrl(lastCell, "BtnRI");
                // The final acknowledgement link is preferred over the plain one; if neither
                // exists the PDF URL stays null, and acknowledgement URLs are stored as written,
                // without PORTAL_BASE.
                if (string.IsNullOrEmpty(item.UrlDescargaPdf))
                {
                    item.UrlDescargaPdf = ExtractAcuseUrl(lastCell, "BtnRecuperaAcuseFinal")
                                       ?? ExtractAcuseUrl(lastCell, "BtnRecuperaAcuse");
                }

                results.Add(item);
            }

            return results;
        }

        /// <summary>
        /// Receives the action cell and searches its descendants for the span with the given id.
        /// </summary>
        private string ExtractDownloadUrl(HtmlNode row, string spanId)
        {
            var span = row.SelectSingleNode($".//span[@id='{spanId}']");
            if (span == null) return null;

            var onclick = span.GetAttributeValue("onclick", "");
            if (string.IsNullOrEmpty(onclick)) return null;

            // For AccionCfdi('a.aspx?d=1','Recuperacion') the result is PORTAL_BASE followed by
            // a.aspx?d=1; other actions do not match.
            var match = Regex.Match(onclick, @"AccionCfdi\('([^']+)','Recuperacion'\)");
            if (match.Success)
                return PORTAL_BASE + match.Groups[1].Value;

            return null;
        }

        private string ExtractPdfUrl(HtmlNode row, string spanId)
        {
            var span = row.SelectSingleNode($".//span[@id='{spanId}']");
            if (span == null) return null;

            var onclick = span.GetAttributeValue("onclick", "");
            if (string.IsNullOrEmpty(onclick)) return null;

            // An argument x becomes PORTAL_BASE + RepresentacionImpresa.aspx?Datos=x, appended
            // without URL-encoding.
            var match = Regex.Match(onclick, @"recuperaRepresentacionImpresa\('([^']+)'\)");
            if (match.Success)
                return PORTAL_BASE + "RepresentacionImpresa.aspx?Datos=" + match.Groups[1].Value;

            return null;
        }

        private string ExtractAcuseUrl(HtmlNode row, string spanId)
        {
            var span = row.SelectSingleNode($".//span[@id='{spanId}']");
            if (span == null) return null;

            var onclick = span.GetAttributeValue("onclick", "");
            if (string.IsNullOrEmpty(onclick)) return null;

            // The href target is returned exactly as written, so it may be relative.
            var match = Regex.Match(onclick, @"window\.location\.href='([^']+)'");
            if (match.Success)
                return match.Groups[1].Value;

            return null;
        }

        /// <summary>
        /// Extrae contenido de tabla desde respuesta AJAX de UpdatePanel.
        /// Prioridad: UpnlResultados (filtro/paginación) → UpnlBusqueda.
        /// </summary>
        private string ExtractUpdatePanelContent(string html)
        {
            // Responses without an |updatePanel| marker, such as full pages, pass through
            // unchanged.
            if (string.IsNullOrEmpty(html)) return html;
            if (!html.Contains("|updatePanel|")) return html;

            // The results panel is tried first, then the search panel; each is used only if it
            // contains the table id, and otherwise the whole delta is parsed.
            var content = ExtractPanelByLength(html, "ctl00_MainContent_UpnlResultados");
            if (content != null && content.Contains(TABLE_ID))
                return content;

            content = ExtractPanelByLength(html, "ctl00_MainContent_UpnlBusqueda");
            if (content != null && content.Contains(TABLE_ID))
                return content;

            return html;
        }

        private string ExtractPanelByLength(string html, string panelId)
        {
            // For a header |120|updatePanel|id|, the 120 characters after its trailing pipe are
            // the panel content.
            var pattern = @"\|(\d+)\|updatePanel\|" + Regex.Escape(panelId) + @"\|";
            var match = Regex.Match(html, pattern);
            if (!match.Success) return null;

            int start = match.Index + match.Length;
            // A length too large for int fails TryParse and yields null.
            if (!int.TryParse(match.Groups[1].Value, out int len)) return null;

            // Clamped: start 40, length 500 and a 300-character response return 260 characters
            // instead of Substring throwing.
            if (start + len > html.Length)
                len = html.Length - start;

            return html.Substring(start, len);
        }
    }
}
