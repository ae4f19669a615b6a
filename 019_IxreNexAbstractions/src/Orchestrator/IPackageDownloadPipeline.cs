using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Pipeline post-descarga. Tres handlers que cubren todas las variantes.
    /// Fire-and-forget: el llamador no espera resultado.
    /// </summary>
    public interface IPackageDownloadPipeline
    {
        // ──────────────────── Handlers ────────────────────

        /// <summary>
        /// Variante 1 — OnMetadataCompleted
        /// Metadata parseada → crear docs en BD + procesar metadata ADD → completar
        /// </summary>
        Task HandleMetadataReadyAsync(
            DownloadReqPackage package,
            List<DownloadReqDocument> docs,
            DownloadRequest request,
            string Soruce,
            CancellationToken ct = default);

        /// <summary>
        /// Variante 2 — OnFullCompleted (SAT scraping)
        /// Paso 2-5: actualizar recibidos desde emitidos → ADD → completar
        /// </summary>
        Task HandleCfdiReadyAsync(
            DownloadReqPackage package,
            List<int> existingDocumentIds,
            List<DownloadReqDocument> newDocuments,
            DownloadRequest request,
            CancellationToken ct = default);

        /// <summary>
        /// Variante 3 — OnPlatformZipDownloaded
        /// ZIP plataforma abierto y parseado → actualizar DownloadURL + ADD → completar
        /// </summary>
        Task HandlePlatformZipReadyAsync(
            DownloadReqPackage package,
            List<DownloadReqDocument> processedDocs,
            DownloadRequest request,
            bool markMetadataComplete = false,
            CancellationToken ct = default);

        // ──────────────────── Eventos ────────────────────

        event System.EventHandler<CFDIDownloadedEventArgs> OnRefreshDetailIfCurrentRequest;
    }
}
