/*
 * Contract for the two download paths a document can take: scraping one document at a time, or a
 * batch call through ADD. Both take the package and request the documents belong to, plus a target
 * directory string. Completed downloads are reported through the CFDIDownloaded event rather than
 * returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.XmlDownload.Application;
using IxreNex.XmlDownload.Application.Models;
using IxreNex.XmlDownload.Application.Services.Common;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Application.ServiceFactories;
using IxreNex.XmlDownload.Application.Services.CFDI;
using IxreNex.XmlDownload.Utilities;
using IxreNex.ADD.Client.Scrapping;
using IxreNex.XmlDownload.Application.Services.Metadata;
using IxreNex.Common;
using IxreNex.XmlDownload.PlatformSAT;
using IxreNex.ADD.Client.Interfaces;
using Microsoft.Playwright;
using IxreNex.Abstractions.Orchestrator;


namespace IxreNex.XmlDownload.Application.Services.Downloads
{
    public interface IDownloadByScrappingService
    {
        event CFDIDownloadedHandler? CFDIDownloaded;

        /// <summary>
        /// Downloads a single document by scraping and returns a bool outcome for that one
        /// document.
        /// </summary>
        Task<bool> DownloadByScrapping(DownloadReqDocument document,
                                               DownloadReqPackage package,
                                               DownloadRequest request,
                                               string Directorio);

        /// <summary>
        /// Batch path: receives a whole dictionary of documents, each paired with a bool flag, in
        /// one call. It returns no result value, so outcomes arrive only through the event.
        /// </summary>
        Task DownloadByADD(Dictionary<DownloadReqDocument, bool> documents,
                                DownloadReqPackage package,
                                DownloadRequest request,
                                string Directorio,
                                bool SACIRun, string SACIEndpoint);
    }
}
