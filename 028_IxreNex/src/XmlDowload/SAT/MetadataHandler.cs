/*
 * Turns a '~'-delimited metadata listing into download document records, one per data row, and
 * makes sure the emitted or received year/month folder exists for each. Each record gets the row's
 * columns plus the package and request identifiers. Rows are split on CRLF and the first line is
 * skipped. A row is used only when its column count matches the first data row. Total and parsed
 * row counters feed a diagnostic log, which is written after a normal finish and again after a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDowload.SAT
{
    internal static class MetadataHandler
    {
        #region Downloads

        /// <summary>
        /// Builds one document per metadata row of a '~'-separated listing and creates its
        /// year/month folder. Any exception stops processing; the rows parsed so far are still
        /// returned.
        /// </summary>
        internal static List<DownloadReqDocument> ProcessMetada(string unprocessedMetadata, DownloadReqPackage package, DownloadRequest downloadRequest, GlobalParameters _parameters)
        {
            List<DownloadReqDocument> documents = new List<DownloadReqDocument>();
            // Set only after the split succeeds, so a failure before it logs zero total rows.
            int totalLineas = 0;
            int parseadas = 0;
            try
            {
                // Only CRLF separates rows. Empty entries are dropped, so a trailing CRLF or a
                // blank line does not become a row, while a listing using bare LF stays a single
                // line.
                string[] linesWithMetada = unprocessedMetadata.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                totalLineas = linesWithMetada.Length;

                // The first data row sets the expected column count; with fewer than two lines
                // this index throws and the catch returns an empty list.
                var metadataValues = linesWithMetada[1].Split('~');

                for (int i = 1; i < linesWithMetada.Length; i++)
                {
                    var metadata = linesWithMetada[i].Split('~');
                    if (metadataValues.Length == metadata.Length)
                    {
                        // Guid.Parse and DateTime.Parse throw on malformed values, which ends the
                        // whole loop through the catch rather than skipping just this row.
                        var downloadRequestDocument = new DownloadReqDocument
                        {
                            Uuid = Guid.Parse(metadata[0]),
                            RfcEmisor = metadata[1],
                            NombreEmisor = metadata[2],
                            RfcReceptor = metadata[3],
                            NombreReceptor = metadata[4],
                            RfcPac = metadata[5],
                            FechaEmision = DateTime.Parse(metadata[6]),
                            FechaCertificacionSat = DateTime.Parse(metadata[7]),
                            Monto = metadata[8],
                            EfectoComprobante = metadata[9],
                            EstatusDescarga = ECFDIDownloadStatus.Pending,
                            EsEmitidos = package.EsEmitidos,
                            EsRecibidos = package.EsRecibidos,
                            DownloadGuid = downloadRequest.DownloadGUID,
                            PackageId = package.Id,
                            GuidCompany = downloadRequest.GuidCompany,
                            DSLID = downloadRequest.DSLID
                        };

                        int estatusCancelacion; // 0 Cancelado, 1 Vigente
                        // Estatus (column 10) is 0 for cancelled and 1 for current; FechaCancelacion
                        // (column 11) is read only for cancelled rows with a non-empty date.
                        if (int.TryParse(metadata[10], out estatusCancelacion))
                        {
                            if (estatusCancelacion == 0 && !string.IsNullOrEmpty(metadata[11]))
                            {
                                downloadRequestDocument.FechaCancelacion = DateTime.Parse(metadata[11]);
                            }
                        }

                        string dirFolder = downloadRequestDocument.EsEmitidos ? _parameters.EmitedCFDIFolderPath : _parameters.ReceivedCFDIFolderPath;
                        // Leading slashes are removed because Path.Combine discards everything
                        // before a rooted segment, which would lose the request's base directory;
                        // a null setting becomes empty so the date folders sit directly under the
                        // base.
                        dirFolder = dirFolder?.TrimStart('\\', '/') ?? "";
                        // Month is padded to two digits, so month 3 yields folder 03 under the
                        // year; CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(Path.Combine(downloadRequest.Directorio?.Trim() ?? "", dirFolder, downloadRequestDocument.FechaEmision.Year.ToString(), downloadRequestDocument.FechaEmision.Month.ToString("00")));
                        downloadRequestDocument.DirectorioArchivo = string.Empty;
                        // Replaces the Pending status set in the initializer, so every returned
                        // document is already Processing.
                        downloadRequestDocument.EstatusDescarga = ECFDIDownloadStatus.Processing;
                        downloadRequestDocument.ScrapWaitLink = false;

                        documents.Add(downloadRequestDocument);
                        parseadas++;
                    }
                }
            }
            catch (Exception ec)
            {
                // The reported failing row is the parsed count plus one, which counts only
                // accepted rows, so it differs from the line position when mismatched rows were
                // skipped.
                Console.WriteLine("[DIAG-00214185] MetadataHandler TRUNCADO: " +
                    string.Format("FilasTotal:{0} FilasParseadas:{1} FilasResultantes:{2} ", totalLineas, parseadas, documents.Count) +
                    string.Format("PKG:{0} RFC:{1} Error en fila {2}: {3}: {4}", package.Id, downloadRequest.Rfc, parseadas + 1, ec.GetType().Name, ec.Message));
                ExceptionManager.ManageException(ec, $"ProcessMetada API SAT Response: {ec.ToString()}", "");
                Console.WriteLine(ec.ToString());
            }

            // Log resumen de metadata procesada
            Console.WriteLine("[DIAG-00214185] MetadataHandler RESULTADO: " +
                string.Format("FilasTotal:{0} FilasParseadas:{1} FilasResultantes:{2} ", totalLineas, parseadas, documents.Count) +
                string.Format("PKG:{0} RFC:{1}", package.Id, downloadRequest.Rfc));

            // On failure this still returns the documents built before the bad row.
            return documents;
        }
        #endregion
    }
}
