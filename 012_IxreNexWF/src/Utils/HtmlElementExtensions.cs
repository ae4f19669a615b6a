/*
 * Turns download documents into a compact JSON array of flat row objects for a frontend table.
 * Dates, status, direction, type and amount are turned into display strings. Each row's selection
 * comes from a select-all flag combined with a list of UUID exceptions.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Common;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.WF.Utils
{
    public static class HtmlElementExtensions
    {
        public static string GenerateMetadataTable(
            this List<DownloadReqDocument> listDocuments,
            bool isSelectAll,
            List<string> uuidExceptions
        )
        {
            // A null or empty list returns "[]" before uuidExceptions is read. Once there is a
            // row, uuidExceptions must not be null.
            if (listDocuments == null || listDocuments.Count == 0)
            {
                return "[]";
            }

            // isSelected is the string "True" or "False", not a boolean. With isSelectAll true, a
            // UUID in the exceptions gives "False"; with it false, the same UUID gives "True".
            // Matching uses Uuid.ToString(), so exceptions must use that exact text. The
            // counterparty is the receiver for issued documents and the issuer otherwise.
            var mapped = listDocuments.Select(item => new
            {
                isSelected = (isSelectAll ? !uuidExceptions.Contains(item.Uuid.ToString()) : uuidExceptions.Contains(item.Uuid.ToString())) ? "True" : "False",
                fecha_Emision = item.FechaEmision.ToString("dd/MM/yyyy HH:mm"),
                estatus = item.FechaCancelacion.HasValue ? "Cancelado" : "Vigente",
                fechaCancelacion = item.FechaCancelacion.HasValue ? item.FechaCancelacion.Value.ToString("dd/MM/yyyy HH:mm") : null,
                polaridad = item.EsEmitidos ? "Emitido" : "Recibido",
                tipo = MapTypeToString(item.EfectoComprobante),
                contraparte = item.EsEmitidos ? item.RfcReceptor : item.RfcEmisor,
                monto = Conversions.NormalizarMontoToString(item.Monto),
                uuid = item.Uuid,
                estatusDescarga = item.EstatusDescargaVisualizado,
                tipoFiel = "",
                proceso = item.Proceso ?? null,
                responsable = item.Responsable ?? null,
                referencia = item.Referencia ?? null,
                observaciones = item.Observaciones ?? null
            }).ToList();

            return JsonConvert.SerializeObject(mapped, Formatting.None);
        }

        // Metodo para interpretar el tipo en base a EfectoComprobante
        private static string MapTypeToString(string typeChar)
        {
            // Matching is exact and case-sensitive. It accepts one-letter codes and full names,
            // including Nomina with or without the accent, and anything else, null included, maps
            // to "".
            switch (typeChar)
            {
                case "I": return "Ingreso";
                case "E": return "Egreso";
                case "T": return "Traslado";
                case "N": return "Nómina";
                case "P": return "Pago";
                case "Ingreso": return "Ingreso";
                case "Egreso": return "Egreso";
                case "Nomina": return "Nómina";
                case "Nómina": return "Nómina";
                case "Pago": return "Pago";
                case "Traslado": return "Traslado";
                default: return "";
            }
        }
    }
}
