/*
 * Downloads SAT documents either through a scraping session or through an ADD storage service,
 * writing the results under a given directory. DownloadByScrapping asks the process manager for a
 * session and picks one of the session's download methods from the document type and the request's
 * DocType. DownloadByADD takes the documents flagged true and looks up a stored GUID for each one.
 * Documents without a GUID are exported by UUID, and the rest are exported by GUID. Both groups go
 * through ChunkBy in blocks of 30, are unzipped and parsed with ParseSummary, and each handled
 * document is marked true in the caller's dictionary.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SW.Tools;
using SyvaTec.Add.Schemas;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Common;
using IxreNex.Common.HangFireManager.ReportesRobots;
using IxreNex.DataStorage.Application;
using IxreNex.DataStorage.Infrastructure.Reporte.Manager;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Playwright;
using IxreNex.XmlDownload.SAT;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models.Reports;
using static IxreNex.XmlDownload.Application.Services.Downloads.DownloadSummaryParser;

namespace IxreNex.XmlDownload.Application.Services.Downloads
{
    public class DownloadService : Abstractions.Downloads.IDownloadService
    {

        //Globals
        private readonly Models.Connect.GlobalParameters _parameters;
        private readonly Abstractions.Orchestrator.IProcessManager _processManager;
        private readonly DataStorage.Application.IStorageQueryFacade _query;
        private readonly DataStorage.Application.IStorageFacade _storage;
        public event EventHandler<CFDIDownloadedEventArgs> OnUpdateMasterAndDetail;

        /// <summary>
        /// parameters, processManager and query are required and throw ArgumentNullException when
        /// null, while storage may be omitted and stays null.
        /// </summary>
        public DownloadService(Models.Connect.GlobalParameters parameters,
            Abstractions.Orchestrator.IProcessManager processManager,
            DataStorage.Application.IStorageQueryFacade query, DataStorage.Application.IStorageFacade storage = null)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _query = query ?? throw new ArgumentNullException(nameof(query));
            _storage = storage;
        }

        #region Downloads
        public async Task<bool> DownloadByScrapping(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request, string Directorio)
        {
            var success = false;

            // The session is opened for the package's operator and tax entity. A null result sends
            // the call down the offline path below.
            var session = await _processManager.OpenSatSession(package.OperatorId, package.TaxEntityId, 3);
            var p = request.Parameters;

            // With no session, OfflineDownload runs and the method reports true without looking at
            // any outcome from it. Otherwise a metadata document goes to DownloadMetadata only
            // when the package still has quantity available and the DocType is emitidos or
            // recibidos.
            if (session == null)
            {
                OfflineDownload(document, p, package, Directorio);
                success = true;
            }

            else if (document.Type == DownloadDocumentType.Metadata && package.HasAvailableQuantity() && (request.DocType == RequestDocType.emitidos || request.DocType == RequestDocType.recibidos))
                success = await session.DownloadMetadata(document, package, Directorio);

            else
            {
                // Reached by every non-metadata document, and by metadata documents that failed
                // the quantity or DocType check. Each DocType maps to one session method, and
                // several DocTypes share a method.
                switch (request.DocType)
                {
                    case RequestDocType.asimilados:
                    case RequestDocType.emitidos:
                    case RequestDocType.recibidos:
                        success = await session.DownloadCFDI(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretenciondivi17:
                    case RequestDocType.constanciasretenciondivi22:
                    case RequestDocType.constanciasretencion:
                        // The three retention DocTypes share this method, so the DocType is passed
                        // along to let the session tell them apart.
                        success = await session.DownloadXMLDividendos17(document, package, request.DocType, Directorio);
                        break;
                    case RequestDocType.constanciasretenciondescargamasiva:
                        success = await session.DownloadXMLDividendos(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretenciondivi2223:
                    case RequestDocType.constanciasretenciondivi23:
                        // As above, the DocType is passed so the shared method can distinguish
                        // divi2223 from divi23.
                        success = await session.DownloadXMLDSPV(document, package, request.DocType, Directorio);
                        break;
                    case RequestDocType.constanciasretencionAsientoContableDDV:
                        success = await session.DownloadXMLDDVs(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionOpinionesC:
                        success = await session.DownloadXMLOpinionesC(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionprimacompra:
                        success = await session.DownloadXMLPrimaCompra(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionprimavencida:
                        success = await session.DownloadXMLPrimaVencida(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionprimacompraDDV:
                        success = await session.DownloadXMLPrimaCompraDDV(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionprimavencidaDDV:
                        success = await session.DownloadXMLPrimaVencidaDDV(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionPM:
                        success = await session.DownloadXMLPerdidaManejo(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionOpcionCompra:
                        success = await session.DownloadXMLOpcionCompra(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionOpcionVenta:
                        success = await session.DownloadXMLOpcionVenta(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionMinera:
                        success = await session.DownloadXMLMinera(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionMineraDDV:
                        success = await session.DownloadXMLMineraDDV(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionPermutacion:
                        success = await session.DownloadXMLPermutacion(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionCapitalizacion:
                        success = await session.DownloadXMLCapitalizacion(document, package, Directorio);
                        break;
                    case RequestDocType.constanciasretencionCapitalizacionDDV:
                        success = await session.DownloadXMLCapitalizacionDDV(document, package, Directorio);
                        break;
                    // A DocType with no mapping here returns false without calling the session.
                    default:
                        success = false;
                        break;
                }
            }

            return success;
        }

        public async Task DownloadByADD(Dictionary<DownloadReqDocument, bool> documents, DownloadReqPackage package, DownloadRequest request, string Directorio, IADDManager ADDService)
        {
            // Only entries whose value is true are selected. The query is lazy and is enumerated
            // once, in the lookup loop below.
            var docs = documents.Where(kvp => kvp.Value == true).Select(kvp => kvp.Key);

            List<Guid> listDocsNameAndExtesionsToADD = new List<Guid>();

            // This local hides the class's _storage field, so every _storage call inside this
            // method goes to the ADD service's storage.
            var _storage = ADDService.Storage();

            List<string> GuidList = new List<string>();

            string message = string.Empty;

            // Each semaphore has a count of one, so at most one GUID lookup and one UUID export
            // run at a time through these local functions.
            var semaphoreGetDocumentGUID = new SemaphoreSlim(1);
            var semaphoreExportUuidsToZip = new SemaphoreSlim(1);

            //Get GUIDS, Split in 30 Docs

            async Task<Guid> GetDocumentGUIDWithLifoLockAsync(DownloadReqDocument doc)
            {
                await semaphoreGetDocumentGUID.WaitAsync();
                try
                {
                    // The lookup uses the document's UUID as a string.
                    var guidsString = _storage.GetDocumentGUID(doc.Uuid.ToString());

                    Guid newGuid = Guid.Empty;
                    // Only the first returned entry is read. A failed call, an empty or null list,
                    // or a text that does not parse as a Guid all yield Guid.Empty, which routes
                    // the document to the UUID export path.
                    if (guidsString.IsOk && guidsString.Docs != null && guidsString.Docs.Count > 0 && Guid.TryParse(guidsString.Docs[0].guiddocument, out newGuid))
                        return newGuid;
                    else
                        return Guid.Empty;
                }
                finally
                {
                    semaphoreGetDocumentGUID.Release();
                }
            }

            async Task<string> ExportUuidsToZipWithLifoLockAsync(List<Guid> bloque)
            {
                await semaphoreExportUuidsToZip.WaitAsync();
                try
                {
                    // Only this call trims the directory; the unzip and file listing calls use
                    // Directorio as given.
                    return await _storage.GetExportUuidsToZip(Directorio.Trim(), bloque);
                   
                }
                catch (Exception ex)
                {
                    // An export failure is logged and turned into an empty string, so the caller
                    // skips that block instead of stopping the whole method.
                    System.Diagnostics.Trace.TraceError($"Export of UUID block failed: {ex}");
                    return string.Empty;
                }
                finally
                {
                    semaphoreExportUuidsToZip.Release();
                }
            }

            // Lookups run one after another, each awaited before the next document.
            foreach (var doc in docs)
            {
                var newGuid = await  GetDocumentGUIDWithLifoLockAsync(doc);
               
                if (newGuid == Guid.Empty)
                    listDocsNameAndExtesionsToADD.Add(doc.Uuid);
                else
                    GuidList.Add(newGuid.ToString());
            }

            if (listDocsNameAndExtesionsToADD.Count > 0)
            {
                // Blocks hold at most 30 UUIDs, so 65 UUIDs are exported as blocks of 30, 30 and
                // 5.
                foreach (var bloque in DownloadService.ChunkBy(listDocsNameAndExtesionsToADD, 30))
                {
                    message = await ExportUuidsToZipWithLifoLockAsync(bloque);

                    if (string.IsNullOrWhiteSpace(message))
                        continue;

                    // The export result is used as the zip's base name inside Directorio.
                    new DownloadZip($"{Directorio}").UnzipFile($"{Directorio}\\{message}.zip");

                    var files = new List<FileInfo>();
                    files = ADDService.SAT.AFIPDataProcess($"{Directorio}", "application/xml");

                    foreach (var file in files)
                    {

                        // The file name up to the first dot is taken as the UUID, so "abc.xml"
                        // gives "abc".
                        var uuid = file.Name.Split('.')[0];
                        try
                        {
                            // The UUID match ignores case. If no key matches, doc is null, and the
                            // dereference below throws into the catch, which logs it.
                            var doc = documents.Keys.FirstOrDefault(x => string.Compare(x.Uuid.ToString(), uuid, StringComparison.OrdinalIgnoreCase) == 0);

                            // ParseSummary comes in through the static using of
                            // DownloadSummaryParser. It gets the XML text along with the request,
                            // package and DocType identifiers.
                            await ParseSummary(doc.Uuid.ToString(), doc.QueryType, File.ReadAllText(file.FullName), request.OperatorId, request.TaxEntityId, request.Id, package.Id, request.DocType);

                            // For documents flagged for forced PDF generation, a report is built
                            // from the XML file's folder and name after doubled backslashes are
                            // collapsed.
                            if (doc.IsPDFGenerationForced)
                            {
                                string FileName;
                                string retVal = string.Empty;

                                FileInfo fileInfo = new FileInfo(file.FullName);
                                var path = fileInfo.DirectoryName.Replace(@"\\", @"\");
                                FileName = fileInfo.Name.Replace(@"\\", @"\");

                                retVal = ConsultPDF.AFIPReport(path, FileName, new List<string>() { FileName }, doc.QueryType.ToString());
                            }

                            // The match searches all keys, not only the ones selected earlier, so
                            // any document whose UUID matches a file name is set to true.
                            documents[doc] = true;
                        }
                        catch (Exception ex)
                        {
                            // A failure on one file, including a missing match, is logged and the
                            // loop moves on to the next file.
                            System.Diagnostics.Trace.TraceError($"Processing of exported file {file.Name} failed: {ex}");
                        }
                    }
                }
            }

            if (GuidList.Count > 0)
            {
                // The stored GUID strings are parsed back into Guid values and exported in blocks
                // of 30.
                foreach (var guidBlock in DownloadService.ChunkBy(GuidList.Select(x => new Guid(x)).ToList(), 30))
                {
                    // Unlike the UUID export, this call has no semaphore and no catch, so an
                    // exception here leaves DownloadByADD.
                    var result = await ADDService.Storage().GetFilesByExportGuidsToZipFile($"{Directorio}", guidBlock);

                    new DownloadZip($"{Directorio}").UnzipFile($"{Directorio}\\{result}.zip");

                    var files = new List<FileInfo>();
                    files = ADDService.SAT.AFIPDataProcess($"{Directorio}", "application/xml");

                    foreach (var file in files)
                    {
                        var uuid = file.Name.Split('.')[0];
                        try
                        {
                            // The match ignores case, as in the UUID path. A null result fails in
                            // the try below and is logged.
                            var doc = documents.Keys.FirstOrDefault(x => string.Compare(x.Uuid.ToString(), uuid, StringComparison.OrdinalIgnoreCase) == 0);

                            await ParseSummary(doc.Uuid.ToString(), doc.QueryType, File.ReadAllText(file.FullName), request.OperatorId, request.TaxEntityId, request.Id, package.Id, request.DocType);

                            if (doc.IsPDFGenerationForced)
                            {
                                string FileName;
                                string retVal = string.Empty;

                                FileInfo fileInfo = new FileInfo(file.FullName);
                                var path = fileInfo.DirectoryName.Replace(@"\\", @"\");
                                FileName = fileInfo.Name.Replace(@"\\", @"\");

                                retVal = ConsultPDF.AFIPReport(path, FileName, new List<string>() { FileName }, doc.QueryType.ToString());
                            }

                            documents[doc] = true;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError($"Processing of file {file.Name} exported by GUID failed: {ex}");
                        }
                    }

                }
            }
        }

        /// <summary>
        /// A lazy iterator, so argument errors surface only when enumeration starts. A negative
        /// size makes the List constructor throw at that point. With a size of zero no chunk ever
        /// reaches the size, so the whole source comes back as a single list. An empty source
        /// yields nothing.
        /// </summary>
        public static IEnumerable<List<T>> ChunkBy<T>(IEnumerable<T> source, int size)
        {
            List<T> chunk = new List<T>(size);
            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    // The full chunk is handed to the caller, and a new list is made instead of
                    // clearing it, so the yielded lists stay intact.
                    yield return chunk;
                    chunk = new List<T>(size);
                }
            }
            // The leftover items form a shorter final chunk. For 7 items and a size of 3, this
            // gives 3, 3, then 1.
            if (chunk.Count > 0)
            {
                yield return chunk;
            }
        }

        #endregion
    }
}
