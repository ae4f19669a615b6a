/*
 * Converts scraped SAT metadata rows into a TableResponse of DownloadReqDocument records, stamping
 * each with package and request identifiers and a discovery status. Rows whose Uuid is missing or
 * not a GUID are dropped. Remaining rows get empty strings for absent text fields, "0" for a
 * missing total, and dates from ParseDate or ParseNullableDate. The download URL comes from the
 * XML link, else the PDF link, with the portal prefix stripped. A row with neither link gets a
 * cancelled discovery status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Connect;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Mapper que convierte SatMetadataResult a TableResponse
    /// </summary>
    public static class SatMetadataMapper
    {
        /// <summary>
        /// Convierte lista de metadatos a TableResponse
        /// </summary>
        /// <param name="items">Lista de metadatos SAT</param>
        /// <param name="package">Paquete de descarga</param>
        /// <param name="request">Request con DownloadGUID</param>
        /// <returns>TableResponse para persistencia</returns>
        public static TableResponse ToTableResponse(
            List<SatMetadataResult> items,
            DownloadReqPackage package,
            DownloadRequest request,
            GlobalParameters parameters)
        {
            var response = new TableResponse();

            // Null or empty input returns IsOk and HasMetadata false, with Metadata left
            // unassigned.
            if (items == null || items.Count == 0)
            {
                response.IsOk = false;
                response.HasMetadata = false;
                return response;
            }

            var metadata = new List<DownloadReqDocument>();

            foreach (var item in items)
            {
                // If every row is skipped here, the result is IsOk false, the same as for an empty
                // list.
                if (string.IsNullOrEmpty(item.Uuid) || !Guid.TryParse(item.Uuid, out var uuid))
                {
                    continue;
                }

                var doc = new DownloadReqDocument
                {
                    Uuid = uuid,
                    RfcEmisor = item.RfcEmisor ?? "",
                    NombreEmisor = item.NombreEmisor ?? "",
                    RfcReceptor = item.RfcReceptor ?? "",
                    NombreReceptor = item.NombreReceptor ?? "",
                    FechaEmision = ParseDate(item.FechaEmision),
                    FechaCertificacionSat = ParseDate(item.FechaCertificacion),
                    RfcPac = item.PacCertifico ?? "",
                    Monto = item.Total ?? "0",
                    EfectoComprobante = item.EfectoComprobante ?? "",
                    Estatus = item.EstadoComprobante ?? "",
                    EstadoCancelacion = item.EstatusCancelacion ?? "",
                    FechaCancelacion = ParseNullableDate(item.FechaDeCancelacion),
                    EsEmitidos = package.EsEmitidos,
                    EsRecibidos = package.EsRecibidos,
                    DownloadGuid = request.DownloadGUID,
                    PackageId = package.Id,
                    GuidCompany = request.GuidCompany,
                    DSLID = request.DSLID,
                    EstatusDescarga = ECFDIDownloadStatus.Discovered,
                    DirectorioArchivo = string.Empty
                };

                // The XML link takes precedence over the PDF link, and ScrapWaitLink is true only
                // in the XML case.
                if (!string.IsNullOrWhiteSpace(item.UrlDescargaXml))
                {
                    // Replace strips the portal base and its slash, leaving a relative path. For
                    // example, the base followed by "/a/b" becomes "a/b". A URL on any other host
                    // is kept whole.
                    doc.UrlDescarga = item.UrlDescargaXml
                        .Replace("https://portalcfdi.facturaelectronica.sat.gob.mx/", "");
                    doc.ScrapWaitLink = true;
                }
                else if (!string.IsNullOrWhiteSpace(item.UrlDescargaPdf))
                {
                    doc.UrlDescarga = item.UrlDescargaPdf
                        .Replace("https://portalcfdi.facturaelectronica.sat.gob.mx/", "");
                    doc.ScrapWaitLink = false;
                }
                else
                {
                    doc.UrlDescarga = string.Empty;
                    // DiscoveredCancelled applies only to a row in a received package that has a
                    // non-empty cancellation status. An issued-package row, or one with an empty
                    // cancellation status, gets DiscoveredFullCanceled.
                    bool isCancelled = package.EsRecibidos
                        && !string.IsNullOrEmpty(item.EstatusCancelacion);

                    doc.EstatusDescarga = isCancelled
                        ? ECFDIDownloadStatus.DiscoveredCancelled
                        : ECFDIDownloadStatus.DiscoveredFullCanceled;
                }

                metadata.Add(doc);
            }

            response.Metadata = metadata;
            response.HasMetadata = metadata.Count > 0;
            response.IsOk = response.HasMetadata;

            return response;
        }

        private static DateTime ParseDate(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // A blank value becomes today's date at midnight, so the required date fields are
                // always set.
                return DateTime.Today;
            }

            // Day-first exact formats are tried first so "03/04/2024" reads as 3 April.
            string[] formats =
            {
                "dd/MM/yyyy HH:mm:ss",
                "dd/MM/yyyy",
                "yyyy-MM-ddTHH:mm:ss"
            };

            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
            {
                return result;
            }

            // Reached only for values the exact formats reject.
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            // Text matching neither parse attempt also yields today rather than an error.
            return DateTime.Today;
        }

        private static DateTime? ParseNullableDate(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // Unlike ParseDate, a blank or unparseable value yields null, which leaves
                // FechaCancelacion unset.
                return null;
            }

            string[] formats =
            {
                "dd/MM/yyyy HH:mm:ss",
                "dd/MM/yyyy",
                "yyyy-MM-ddTHH:mm:ss"
            };

            // AllowWhiteSpaces lets padded text such as " 03/04/2024 " match the exact formats.
            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var result))
            {
                return result;
            }

            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result))
            {
                return result;
            }

            return null;
        }
    }
}
