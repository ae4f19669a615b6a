/*
 * Handles a per-document download progress event from the XML queue. It first writes the
 * document's state to the shared XmlRepositoryManager singleton. It then recounts the package's
 * finished documents and stores that total. When the document, package and request are all
 * present, it wraps them with the request's full package list into CFDIDownloadedEventArgs and
 * raises OnCFDIDownloaded. Errors in any step are caught and handed to ExceptionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.ADD.Client;
using IxreNex.ADD.Client.Interfaces;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Application.ApplicationManagers.Queues;
using IxreNex.XmlDownload.Application.Services.Metadata;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload.Application.Services.CFDI
{
    public class CfdiDownloadedService : ICfdiDownloadedService
    {
        public event EventHandler<CFDIDownloadedEventArgs>? OnCFDIDownloaded;

        public CfdiDownloadedService() { }

        public async Task ProcessCFDIDownloadedAsync(object sender, XmlQueueProgressEventArgs args)
        {
            try
            {
                #region Manejo de repositorio
                // A document whose status is NoEncontrado is not written back, although stored
                // NoEncontrado records still count as completed below.
                if (args.Document != null && args.Document.EstatusDescarga != EstatusDescarga.NoEncontrado)
                {
                    await XmlRepositoryManager.Instance.UpdateDocument(args.Document);
                }
                if(args.Package != null)
                {
                    //Sacar documentos que han sido completados intentando descarga
                    args.Package.DocumentosCompletados = XmlRepositoryManager.Instance.GetAllDocumentsByPackageId(args.Package.GuidCompany, args.Package.Id)
                        .Where(d => d.EstatusDescarga == EstatusDescarga.Descargado || d.EstatusDescarga == EstatusDescarga.NoEncontrado)
                        .Count();
                    XmlRepositoryManager.Instance.UpdatePackage_DocumentosCompletados(args.Package);
                }
                #endregion

                #region Skeletons para el progreso
                // The progress skeleton needs all three objects, so a partial event updates the
                // repository but raises nothing.
                if (args.Document != null && args.Request != null && args.Package != null)
                {
                    ObservableDownloadItem observableDownloadItem = new()
                    {
                        EProgress = EDownloadProgress.Descargado,
                        DownloadRequest = args.Request,
                        DownloadReqPackage = args.Package,
                        DownloadReqDocument = args.Document
                    };

                    // Lists every package of the same request, found by company GUID and download
                    // GUID, not only the current one.
                    List<DownloadReqPackage> listaPaquetes = await XmlRepositoryManager.Instance.GetAllPackagesByDownloadGuid(observableDownloadItem.DownloadRequest.guidCompany, observableDownloadItem.DownloadRequest.DownloadGUID);

                    CFDIDownloadedEventArgs cfdiDownloadedEventArgs = new(observableDownloadItem, listaPaquetes);

                    // The null-conditional invoke skips raising when no handler is subscribed.
                    OnCFDIDownloaded?.Invoke(this, cfdiDownloadedEventArgs);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller's awaited task completes normally
                // even when an update failed.
                ExceptionManager.ManageException(ex, "Problema al momento de bajar el cfdi", "");
            }
        }

    }
}
