/*
 * Reconciles the documents reported in a metadata extraction event against the documents already
 * stored for a download. It refreshes their validity status and copies metadata into the stored
 * records. It loads the stored set and the set for the event's fiscal folio, keeps the unstored
 * ones once per Uuid, and continues only when one of them has an empty status. If any of those is
 * not yet downloaded, it checks package totals, may flag the download as finished with errors, and
 * stops. Otherwise it runs three throttled passes in order: a status query for each new document,
 * a recheck of the cancelled ones, and a scraping download of every document in the download's
 * lists. Finally it copies metadata into matching stored records and clears the download's
 * metadata flag.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Utils.Extensions;
using IxreNex.Core.Common;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Storage.Adapters.Repository.Connect.Requester;
using IxreNex.Storage.Adapters.Repository.Descargas;
using IxreNex.Storage.Adapters.Repository.Usuario;
using IxreNex.Storage.Adapters.Requester.Core;
using IxreNex.XmlDownload.Application.Services.Downloads;
using IxreNex.XmlDownload.Utilities;
using IxreNex.XmlDownload.Utils.CFDI;
using IxreNex.Common.Xml.CFDI;
using IxreNex.Common.Enumeracion;
using IxreNex.XmlDownload.Application.Services.Requester.Downloads;

namespace IxreNex.XmlDownload.Application.Services.Metadata;

public class MetadataExtractedService : IMetadataExtractedService
{
   
    private readonly GlobalParameters _parameters;
   
    private readonly IDownloadByScrappingService _downloadByScrappingService;

    public event EventHandler<CFDIDownloadedEventArgs> OnMetadataDownloaded;

    public MetadataExtractedService(IDownloadByScrappingService downloadByScrappingService ,GlobalParameters parameters)
    {
        _parameters = parameters;
        _downloadByScrappingService = downloadByScrappingService;
    }


    public async Task ProcessMetadataExtractedAsync(object sender, XmlMetadataProgressEventArgs args , bool Creada)
    {
        // One semaphore with three slots is shared by all three passes below. Each pass is awaited
        // with Task.WhenAll before the next starts, so at most three external calls run at once
        // and the passes never overlap.
        var semaphore = new SemaphoreSlim(3);

        var reqDocuments = await new DownloadReqDocumentsRepository(_parameters).GetDocumentsByDownloadGuid(args.Download);
        var metadatas = await new DownloadReqDocumentsRepository(_parameters).GetDocumentsByFolio(args.Download.Uuid, args.InvoicePair.FolioFiscal);

        // Metadata entries whose Uuid already exists among the stored documents are dropped, so
        // this list holds only documents not yet stored; the stored ones are handled later in the
        // link-copy step.
        var invoice = metadatas.Where(d => !reqDocuments.Any(w => d.Uuid == w.Uuid)).ToList();

        // When the folio lookup returns the same Uuid more than once, only the first entry is
        // kept, so each document is queried and updated once.
        var group = invoice.GroupBy(d => d.Uuid)
            .Select(x => x.First())
            .ToList();

        // Evaluates to false only when some document's status is exactly empty; a null status does
        // not count, and an empty group yields true, which skips all remaining work.
        var todo = !group.Any(d => d?.Estatus == String.Empty);

        // This list is captured before any status query, so it reflects statuses as loaded; the
        // match ignores case.
        var canceladas = group.Where(d => d?.Estatus?.ToLower() == "cancelado").ToList();

        // Valid documents have any leftover cancellation date and state cleared in memory, even
        // when the method ends without further work.
        group.Where(d => d?.Estatus?.ToLower() == "vigente" && d.FechaCancelacion.HasValue).ToList().ForEach(document =>
        {
            document.FechaCancelacion = null;
            document.EstadoCancelacion = "";
        });

        if (!todo)
        {
            var documents = group.Where(d => d.EstatusDescarga != EstadoDescarga.Descargado).ToList();
            if (documents.Any())
            {
                var packages = await new DownloadReqPackageRepository(_parameters).GetPackagesByDownloadGuid(args.Download.Uuid);
                var total = packages.Sum(c => c.TotalDocumentos);

                var invoices = await new DownloadReqDocumentsRepository(_parameters).GetUserDocuments<DownloadReqDocument>(args.Download.Uuid);
                var cvdEx = invoices.Where(d => d.EstatusDescarga == EstadoDescarga.Descargado).Count();

                // Total minus downloaded is the number of documents expected to be pending. For
                // example, packages totalling 15 with 12 downloaded gives 3, and if the folio
                // lookup did not return exactly 3 entries the download is flagged as finished with
                // errors. Either way the method returns, so queries and scraping run only when
                // every new document is already downloaded.
                if ((total - cvdEx) != metadatas.Count)
                {
                   args.Download.Estado = "Terminado con errores";
                    args.Download.Directorio = args.Directory;


                    // Only this status change goes through a repository; the state and directory
                    // set on args.Download above are changed in memory.
                    await new DownloadReqRepository(_parameters).UpdateEstatusDownload(args.Download.ToGuidId(), (int)EstadoDownloadReq.Terminado_con_errores);
                }
                return;
            }

            await Task.WhenAll(group.Select(async document =>
            {
                await semaphore.WaitAsync();
                try
                {
                    try
                    {
                        // A fresh query service is created per document and disposed after a
                        // successful query; an exception from the query is swallowed and leaves
                        // the document's fields as they were.
                        var consulta = new CfdiConsultaService();
                        var resultado = await consulta.ConsultarAsync(document.RfcEmisor, document.RfcReceptor, document.Monto, document.Uuid.ToString(), default);
                        document.Estatus = resultado.Estado;
                        if (resultado.Estado.ToLower().Equals("vigente"))
                        {
                            document.FechaCancelacion = null;
                            document.EstadoCancelacion = "";
                        }
                        consulta.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    semaphore.Release();
                }
            }));

            // Rechecks the documents that were cancelled when loaded. Unlike the first pass, a
            // result changes the document only when it comes back valid; any other result keeps
            // the existing status.
            await Task.WhenAll(canceladas.Select(async document =>
            {
                await semaphore.WaitAsync();
                try
                {
                    try
                    {
                        var consulta = new CfdiConsultaService();
                        var resultado = await consulta.ConsultarAsync(document.RfcEmisor, document.RfcReceptor, document.Monto, document.Uuid.ToString(), default);
                        if (resultado.Estado.ToLower().Equals("vigente"))
                        {
                            document.Estatus = resultado.Estado;
                            document.FechaCancelacion = null;
                            document.EstadoCancelacion = "";
                        }
                        consulta.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    semaphore.Release();
                }
            }));

            var download = args.Download;

            // Gathers every document list on the download, treating a null list as empty, and
            // keeps one entry per Uuid so no document is scraped twice.
            var guids = (download.EmitidosActivas ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.EmitidosCanceladas ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.EmitidosCfdiVinculados ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.RetencinesEmitidas ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.RecibidosActivas ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.RecibidosCanceladas ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.RecibidosCfdiVinculades ?? Enumerable.Empty<DownloadReqDocument>())
                .Concat(download.RetencinesRecibidas ?? Enumerable.Empty<DownloadReqDocument>())
                .GroupBy(d => d.Uuid)
                .Select(g => g.First())
                .ToList();

            var tasks = guids.Select(async doc =>
            {
                await semaphore.WaitAsync();
                try
                {
                    var status = await _downloadByScrappingService.DownloadByScrapping(doc, args.Package,args.Download, args.Download.Directorio);
                   
                    // The result is widened to a nullable bool so the catch below can report "no
                    // result" as null.
                    return new { doc = doc, Status = (bool?)status };


                }
                catch (Exception)
                {
                    // A thrown download gives no result, so the document keeps its current status.
                    return new { doc = doc, Status = (bool?)null };
                }
                finally
                {
                    semaphore.Release();
                }
            });

            var results = await Task.WhenAll(tasks);

            var estados = results.ToDictionary(x => x.doc, x => x.Status);

            foreach (var estado in estados)
            {
                // A true scrape result becomes "Vigente" and false becomes "Cancelado"; a null
                // from a failed scrape leaves Estatus untouched.
                if (estado.Value.HasValue)
                    estado.Key.Estatus = estado.Value.Value ? "Vigente" : "Cancelado";
            }

            // Selects stored documents whose metadata counterpart has a scrape wait link while
            // they do not; once updated they gain the link, so a repeat call skips them.
            var updatesWithLink = reqDocuments.Where(d => metadatas.Any(x => x.Uuid == d.Uuid && x.ScrapWaitLink) && !d.ScrapWaitLink).ToList();


            foreach (var doc in updatesWithLink)
            {
                // When several metadata entries share the Uuid, the first one supplies every
                // copied field.
                var item = metadatas.FirstOrDefault(x => x.Uuid == doc.Uuid);

                if (item != null)
                {
                    doc.ScrapWaitLink = item.ScrapWaitLink;
                    doc.DirectLink = item.DirectLink;
                    doc.TipoCfdi = item.TipoCfdi;
                    doc.NombreReceptor = item.NombreReceptor;
                    doc.NombreEmisor = item.NombreEmisor;
                    doc.FormaPago = item.FormaPago;
                    doc.MetodoPago = item.MetodoPago;
                    doc.PackageGuid = item.PackageGuid;
                    doc.Estatus = item.Estatus;
                    doc.UsoCfdi = item.UsoCfdi;
                    doc.ClaveFirmante = item.ClaveFirmante;
                    doc.ClaveInternaPacCertificador = item.ClaveInternaPacCertificador;
                    doc.Monto = item.Monto;
                    doc.FechaEmision = item.FechaEmision;
                    doc.FechaCertificacion = item.FechaCertificacion;
                    doc.FechaCancelacion = item.FechaCancelacion;
                    doc.EsCancelable = item.EsCancelable;
                    doc.EstadoCancelacion = item.EstadoCancelacion;
                    doc.EstatusDescarga = item.EstatusDescarga;
                    doc.Error = item.Error;
                    doc.intentoDescarga = item.intentoDescarga;
                    doc.FechaDescarga = item.FechaDescarga;
                    doc.KeyPackage = item.KeyPackage;
                    doc.Directorio = item.Directorio;

                    // 🔹 Marcar como modificado para que el repositorio lo actualice
                    doc.Estado = DocumentosEstado.Modificado;
                    doc.tipoAccion = ActionType.Update;
                }

            }

            // The flag is cleared only on this full path; an early return above leaves it
            // unchanged.
            args.Download.IsMetadata = false;

        }
    }
}
