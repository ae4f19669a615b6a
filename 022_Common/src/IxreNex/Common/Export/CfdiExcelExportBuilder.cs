using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Common.Export
{
    /// <summary>
    /// Arma las filas de la hoja "Comprobantes" con los documentos de una solicitud: cuáles se
    /// exportan según la selección de la página y el valor de cada columna.
    /// </summary>
    public static class CfdiExcelExportBuilder
    {
        /// <summary>
        /// Columnas de la hoja; la quinta es el total, con formato de moneda.
        /// </summary>
        public static readonly string[] Headers =
        {
            "UUID", "Fecha de emisión", "RFC emisor", "Nombre emisor", "Total", "RFC receptor",
            "Nombre receptor", "Efecto", "Estatus", "Fecha de cancelación"
        };

        /// <summary>
        /// Hay que pedir documentos al servicio si se seleccionaron todos o al menos uno.
        /// </summary>
        public static bool RequiresDocumentQuery(bool isSelectAll, List<string> uuidExceptions)
        {
            return isSelectAll || (uuidExceptions != null && uuidExceptions.Count > 0);
        }

        /// <summary>
        /// Lee un rango "dd/MM/yyyy - dd/MM/yyyy" (o una sola fecha); lo que no es fecha queda null.
        /// </summary>
        public static void ParseDateRange(string range, out DateTime? inicio, out DateTime? fin)
        {
            inicio = null;
            fin = null;
            if (string.IsNullOrWhiteSpace(range))
            {
                return;
            }
            string[] partes = range.Split(new[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
            inicio = ParseDate(partes[0]);
            fin = partes.Length > 1 ? ParseDate(partes[1]) : inicio;
        }

        private static DateTime? ParseDate(string value)
        {
            string[] formats = { "dd/MM/yyyy", "yyyy-MM-dd", "dd/MM/yyyy HH:mm:ss", "yyyy-MM-ddTHH:mm:ss" };
            return DateTime.TryParseExact(value.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                ? date
                : (DateTime?)null;
        }

        /// <summary>
        /// Con "todos" seleccionados, uuidExceptions son los que se quitan; si no, son los elegidos.
        /// </summary>
        public static List<DownloadReqDocument> FilterBySelection(List<DownloadReqDocument> data, bool isSelectAll, List<string> uuidExceptions)
        {
            var uuids = new HashSet<string>(uuidExceptions ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            return (data ?? new List<DownloadReqDocument>())
                .Where(d => isSelectAll != uuids.Contains(d.Uuid.ToString()))
                .ToList();
        }

        public static List<object[]> BuildRows(List<DownloadReqDocument> data)
        {
            return data.Select(d => new object[]
            {
                d.Uuid.ToString().ToUpperInvariant(),
                d.FechaEmision,
                d.RfcEmisor,
                d.NombreEmisor,
                decimal.TryParse(Conversions.NormalizarMontoToString(d.Monto), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal total) ? total : 0m,
                d.RfcReceptor,
                d.NombreReceptor,
                d.EfectoComprobante,
                d.Estatus,
                d.FechaCancelacion.HasValue ? (object)d.FechaCancelacion.Value : string.Empty
            }).ToList();
        }
    }
}
