/*
 * Runs metadata scraping for one package and keeps its failures from reaching the caller. On
 * cancellation it only releases the queue key held for package1. On any other error it logs the
 * error, raises package1's metadata-scrape retry count and persists it, re-syncs the package's
 * stored state, then releases the key.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
namespace IxreNex.XmlDownload
{
    public partial class Orchestrator
    {
        private async Task SafeScrapingAsync(DownloadRequest? downloadRequest, DownloadReqPackage? package1, DownloadReqPackage? package2, CfdiDownloadParameter? cfdiDownloadParameter, CancellationToken ct)
        {
            try
            {
                await Scraping_ReviewMetadataLinkPackage(downloadRequest, package1, package2, cfdiDownloadParameter, ct);
            }
            catch (OperationCanceledException)
            {
                // A cancelled scrape records no retry; package1's queue key is released, and
                // without package1 nothing is released.
                if (package1 != null)
                {
                    var key = new ServiceKey(package1).Key;
                    _queueService.ReleasePackageKeyByString(key);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"[SafeScrapingAsync] RFC:{downloadRequest?.Rfc} Package:{package1?.Id}");
                try
                {
                    // The retry count is only updated when both package1 and the request exist. It
                    // is raised on the caller's own package1 object, so a count of 2 becomes 3 in
                    // memory even if the storage write then fails.
                    if (package1 != null && downloadRequest != null)
                    {
                        // Incrementar el contador de reintentos directamente en la referencia del package.
                        package1.MetadataScrappRetryCount++;
                        await _storageFacade.ActualizarMetadataScrappRetryCountPaqueteAsync(
                            downloadRequest.Rfc, package1.GuidCompany, package1.Id, package1.MetadataScrappRetryCount);

                        // Sincronizar el estado persistido
                        await _processManager.SyncPackageFullAsync(downloadRequest.Rfc, package1.GuidCompany, package1.Id);
                    }
                }
                catch (Exception exInside)
                {
                    // A failure while recording the retry is only logged, so the key release below
                    // still runs.
                    ExceptionManager.ManageException(exInside, "[SafeScrapingAsync] Error actualizando estado tras fallo");
                }

                // The key is released whether or not the retry bookkeeping succeeded; package2
                // holds no key that is released here.
                if (package1 != null)
                {
                    var key = new ServiceKey(package1).Key;
                    _queueService.ReleasePackageKeyByString(key);
                }
            }
        }
    }
}
