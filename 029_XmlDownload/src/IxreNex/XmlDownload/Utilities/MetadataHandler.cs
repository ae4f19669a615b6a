/*
 * Turns a '~'-separated metadata listing, header row first, into one DownloadReqDocument per data
 * row whose field count matches the header's. Each record joins the row's positional fields with
 * the package's flags and Id and the request's identifiers, and starts as PENDIENTE. Any exception
 * stops parsing and is logged, and the rows built so far are returned.
 */
using System;
using System.Collections.Generic;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;


namespace IxreNex.XmlDownload.Utilities
{
    public static class MetadataHandler
    {
        public static List<DownloadReqDocument> ProcessMetada(string unprocessedMetadata, DownloadReqPackage package, DownloadRequest downloadRequest)
        {
            var requestDocs = new List<DownloadReqDocument>();
            try
            {
                // Rows are split only on "\r\n", so text with bare "\n" endings stays one row;
                // fields are split on '~', the separator of SAT's metadata listing.
                var arregloMetaDatos = unprocessedMetadata.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                // Only the header's field count is used; columns are read by position, never by
                // header name.
                var headers = arregloMetaDatos[0].Split('~');

                for (int i = 1; i < arregloMetaDatos.Length; i++)
                {
                    var metaData = arregloMetaDatos[i].Split('~');
                    // A row with a different field count is skipped, e.g. an empty trailing row
                    // splits into 1 field against the header's 12.
                    if (headers.Length != metaData.Length)
                        continue;

                    // Guid.Parse and DateTime.Parse throw on malformed text, which ends the loop
                    // in the catch and drops every later row; DateTime.Parse reads with the
                    // current culture.
                    var downloadDoc = new DownloadReqDocument
                    {
                        Uuid = Guid.Parse(metaData[0])
                        ,
                        RfcEmisor = metaData[1]
                        ,
                        NombreEmisor = metaData[2]
                        ,
                        RfcReceptor = metaData[3]
                        ,
                        NombreReceptor = metaData[4]
                        ,
                        RfcPac = metaData[5]
                        ,
                        FechaEmision = DateTime.Parse(metaData[6])
                        ,
                        FechaCertificacionSat = DateTime.Parse(metaData[7])
                        ,
                        Monto = metaData[8]
                        ,
                        EfectoComprobante = metaData[9]
                        ,
                        Estatus = metaData[10]
                        ,
                        EstatusDescarga = ECFDIDownloadStatus.PENDIENTE
                        ,
                        EsEmitidos = package.EsEmitidos
                        ,
                        EsRecibidos = package.EsRecibidos
                        ,
                        DownloadGuid = downloadRequest.DownloadGUID
                        ,
                        PackageId = package.Id
                        ,
                        GuidCompany = downloadRequest.GuidCompany
                        ,
                        DSLID = downloadRequest.DSLID
                    };

                    int status;
                    // The && short-circuits, so column 11 is read only when Estatus parses as 0; a
                    // status of "1" leaves FechaCancelacion unset.
                    if (Int32.TryParse(metaData[10], out status) && status == 0 && !string.IsNullOrEmpty(metaData[11]))
                    {
                        downloadDoc.FechaCancelacion = DateTime.Parse(metaData[11]);
                    }

                    requestDocs.Add(downloadDoc);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"ProcessMetada API SAT Response: {ex}",string.Empty);
                Console.WriteLine(ex.ToString());
            }
            // A listing with only a header, or whose first data row fails, yields an empty list.
            return requestDocs;
        }
    }
}
