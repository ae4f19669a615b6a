// Part of the stand-in for SAT's invoice portal: its pages, with the ids, names and texts that the
// program's scraper selects and reads (see PortalSat.cs).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using SatWebService;

namespace SatPortal
{
    public static class Paginas
    {
        private static string Pagina(string titulo, string cuerpo)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + titulo + "</title></head><body>" + cuerpo + "</body></html>";
        }

        /// <summary>
        /// The FIEL login: the e.firma button shows the form; choosing the certificate fills the RFC
        /// from it (the x500UniqueIdentifier of its subject, "RFC / RFC del representante"); the
        /// files go as base64 with the password. error, when given, shows in #divError.
        /// </summary>
        public static string Login(string error)
        {
            return Pagina("Acceso por e.firma",
                "<button id=\"buttonFiel\" type=\"button\" onclick=\"document.getElementById('formFiel').style.display='block';this.style.display='none';\">e.firma</button>" +
                (error == null ? string.Empty : "<div id=\"divError\">" + HttpUtility.HtmlEncode(error) + "</div>") +
                "<form id=\"formFiel\" method=\"post\" action=\"/nidp/app/login?id=SATx509Custom\" style=\"display:none\">" +
                "<label>Certificado (.cer)</label><input type=\"file\" id=\"fileCertificate\" accept=\".cer\">" +
                "<label>Clave privada (.key)</label><input type=\"file\" id=\"filePrivateKey\" accept=\".key\">" +
                "<input type=\"hidden\" id=\"certificado\" name=\"certificado\"><input type=\"hidden\" id=\"llave\" name=\"llave\">" +
                "<label>RFC</label><input type=\"text\" id=\"rfc\" name=\"rfc\" readonly>" +
                "<div id=\"contrasena\"><label>Contraseña de la clave privada</label><input type=\"password\" id=\"privateKeyPassword\" name=\"contrasena\"></div>" +
                "<input type=\"submit\" id=\"submit\" value=\"Enviar\">" +
                "</form>" +
                "<script>" +
                "function leer(entrada, destino, alLeer){var f=entrada.files[0];if(!f)return;var r=new FileReader();" +
                "r.onload=function(){var b=new Uint8Array(r.result);var s='';for(var i=0;i<b.length;i++)s+=String.fromCharCode(b[i]);" +
                "document.getElementById(destino).value=btoa(s);if(alLeer)alLeer(b);};r.readAsArrayBuffer(f);}" +
                "function rfcDe(b){for(var i=0;i+7<b.length;i++){if(b[i]==6&&b[i+1]==3&&b[i+2]==0x55&&b[i+3]==4&&b[i+4]==0x2D){" +
                "var n=b[i+6],s='';for(var j=0;j<n;j++)s+=String.fromCharCode(b[i+7+j]);return s.split('/')[0].trim();}}return '';}" +
                "document.getElementById('fileCertificate').onchange=function(){leer(this,'certificado',function(b){document.getElementById('rfc').value=rfcDe(b);});};" +
                "document.getElementById('filePrivateKey').onchange=function(){leer(this,'llave');};" +
                "</script>");
        }

        public static string Inicio(string rfc)
        {
            return Pagina("Factura electrónica",
                "<div>RFC: " + HttpUtility.HtmlEncode(rfc) + "</div>" +
                "<a title=\"Facturas Emitidas\" href=\"ConsultaEmisor.aspx\">Consultar facturas emitidas</a> " +
                "<a title=\"Facturas Recibidas\" href=\"ConsultaReceptor.aspx\">Consultar facturas recibidas</a>");
        }

        /// <summary>The search of issued invoices by folio fiscal or by issue date and time, and its results when searched.</summary>
        public static string Emitidos(NameValueCollection forma, List<Comprobante> resultados)
        {
            return Pagina("Consultar facturas emitidas",
                "<form method=\"post\" action=\"ConsultaEmisor.aspx\">" +
                Radios(forma) +
                "<label>Folio fiscal</label><input type=\"text\" id=\"ctl00_MainContent_TxtUUID\" name=\"Uuid\" value=\"" + Valor(forma, "Uuid") + "\">" +
                "<label>Fecha inicial</label><input type=\"text\" id=\"ctl00_MainContent_CldFechaInicial2_Calendario_text\" name=\"FechaInicial\" value=\"" + Valor(forma, "FechaInicial") + "\">" +
                "<label>Fecha final</label><input type=\"text\" id=\"ctl00_MainContent_CldFechaFinal2_Calendario_text\" name=\"FechaFinal\" value=\"" + Valor(forma, "FechaFinal") + "\">" +
                EstadoComprobante(forma) +
                "<input type=\"submit\" id=\"ctl00_MainContent_BtnBusqueda\" value=\"Buscar CFDI\">" +
                "</form>" + Resultados(resultados));
        }

        /// <summary>The search of received invoices by folio fiscal or by year, month and day, and its results when searched.</summary>
        public static string Recibidos(NameValueCollection forma, List<Comprobante> resultados)
        {
            var anios = Enumerable.Range(2014, DateTime.Now.Year - 2013).Select(a => a.ToString(CultureInfo.InvariantCulture));
            var meses = Enumerable.Range(1, 12).Select(m => m.ToString(CultureInfo.InvariantCulture));
            var dias = new[] { "0" }.Concat(Enumerable.Range(1, 31).Select(d => d.ToString("00", CultureInfo.InvariantCulture)));
            return Pagina("Consultar facturas recibidas",
                "<form method=\"post\" action=\"ConsultaReceptor.aspx\">" +
                Radios(forma) +
                "<label>Folio fiscal</label><input type=\"text\" id=\"ctl00_MainContent_TxtUUID\" name=\"Uuid\" value=\"" + Valor(forma, "Uuid") + "\">" +
                Lista("DdlAnio", "Anio", anios, forma) +
                Lista("ctl00_MainContent_CldFecha_DdlMes", "Mes", meses, forma) +
                Lista("ctl00_MainContent_CldFecha_DdlDia", "Dia", dias, forma) +
                EstadoComprobante(forma) +
                "<input type=\"submit\" id=\"ctl00_MainContent_BtnBusqueda\" value=\"Buscar CFDI\">" +
                "</form>" + Resultados(resultados));
        }

        private static string Radios(NameValueCollection forma)
        {
            return "<input type=\"radio\" id=\"ctl00_MainContent_RdoFolioFiscal\" name=\"TipoBusqueda\" value=\"folio\"><label for=\"ctl00_MainContent_RdoFolioFiscal\">Folio fiscal</label>" +
                   "<input type=\"radio\" id=\"ctl00_MainContent_RdoFechas\" name=\"TipoBusqueda\" value=\"fechas\" checked><label for=\"ctl00_MainContent_RdoFechas\">Fecha de emisión</label>";
        }

        private static string EstadoComprobante(NameValueCollection forma)
        {
            return "<select id=\"ctl00_MainContent_DdlEstadoComprobante\" name=\"Estado\">" +
                   Opcion("-1", "Todos", forma["Estado"]) + Opcion("0", "Cancelado", forma["Estado"]) + Opcion("1", "Vigente", forma["Estado"]) +
                   "</select>";
        }

        private static string Lista(string id, string nombre, IEnumerable<string> valores, NameValueCollection forma)
        {
            return "<select id=\"" + id + "\" name=\"" + nombre + "\">" + string.Concat(valores.Select(v => Opcion(v, v, forma[nombre]))) + "</select>";
        }

        private static string Opcion(string valor, string texto, string elegido)
        {
            return "<option value=\"" + valor + "\"" + (valor == elegido ? " selected" : string.Empty) + ">" + texto + "</option>";
        }

        private static string Valor(NameValueCollection forma, string nombre)
        {
            return HttpUtility.HtmlAttributeEncode(forma[nombre] ?? string.Empty);
        }

        /// <summary>
        /// The columns of the result table, in the order the program's parsers read them (19
        /// cells: selection, the CFDI's fields, the cancellation's, and the actions last).
        /// </summary>
        private static readonly string[] Columnas =
        {
            "", "Folio Fiscal", "RFC Emisor", "Nombre o Razón Social del Emisor", "RFC Receptor",
            "Nombre o Razón Social del Receptor", "Fecha de Emisión", "Fecha de Certificación", "PAC que Certificó",
            "Total", "Efecto del Comprobante", "Estado del Comprobante", "", "", "Estatus de cancelación",
            "Fecha de Solicitud de la Cancelación", "Estatus de Proceso de Cancelación", "Fecha de Cancelación", "Acciones"
        };

        /// <summary>
        /// The result table: the first 500 rows (with a notice when there are more), a download
        /// button per row and the grid's pager; the no-results text when there are none.
        /// </summary>
        private static string Resultados(List<Comprobante> resultados)
        {
            if (resultados == null)
                return string.Empty;
            if (resultados.Count == 0)
                return "<div id=\"ctl00_MainContent_PnlNoResultados\">No se encontró información.</div>";

            var html = new StringBuilder("<div id=\"ctl00_MainContent_PnlResultados\">");
            if (resultados.Count > PortalSat.LimiteRegistros)
                html.Append("<div id=\"ctl00_MainContent_PnlLimiteRegistros\">Su consulta tiene más de ").Append(PortalSat.LimiteRegistros)
                    .Append(" registros; se muestran los primeros ").Append(PortalSat.LimiteRegistros).Append(". Reduzca el periodo de búsqueda.</div>");
            html.Append("<table id=\"ctl00_MainContent_tblResult\"><thead><tr>");
            foreach (var columna in Columnas)
                html.Append("<th>").Append(HttpUtility.HtmlEncode(columna)).Append("</th>");
            html.Append("</tr></thead><tbody>");
            foreach (var c in resultados.Take(PortalSat.LimiteRegistros))
            {
                string fechaCancelacion = c.FechaCancelacion?.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) ?? string.Empty;
                html.Append("<tr>");
                foreach (var valor in new[]
                {
                    string.Empty, c.Uuid, c.RfcEmisor, c.NombreEmisor, c.RfcReceptor, c.NombreReceptor,
                    c.FechaEmision.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    c.FechaCertificacion.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    c.RfcPac, "$" + c.Monto, c.Efecto, c.FechaCancelacion == null ? "Vigente" : "Cancelado", string.Empty, string.Empty,
                    c.FechaCancelacion == null ? string.Empty : "Cancelado sin aceptación", fechaCancelacion,
                    c.FechaCancelacion == null ? string.Empty : "Proceso de cancelación concluido", fechaCancelacion
                })
                {
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(valor)).Append("</td>");
                }
                html.Append("<td><span id=\"BtnDescarga\" onclick=\"return AccionCfdi('RecuperaCfdi.aspx?Datos=").Append(c.Uuid)
                    .Append("','Recuperacion');\">Descargar</span></td></tr>");
            }
            html.Append("</tbody><tfoot><tr><td colspan=\"").Append(Columnas.Length).Append("\">")
                .Append("<div id=\"ctl00_MainContent_RadGrid2_ctl00_ctl03_ctl01_PagerMain\"><table><tr><td>")
                .Append("<a class=\"rgCurrentPage\" href=\"javascript:void(0)\">1</a>")
                .Append("</td></tr></table></div></td></tr></tfoot></table></div>");
            return html.ToString();
        }
    }
}
