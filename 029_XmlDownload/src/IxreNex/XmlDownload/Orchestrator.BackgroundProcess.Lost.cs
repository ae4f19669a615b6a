// Members of the first commit's Orchestrator.BackgroundProcess.cs that stand nowhere else in the class, moved here
// as they stood. Left out of the build: they need types and members no file holds (README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Mediator.Interfaces;
using SyvaTec.Add.Client;
using SyvaTec.Add.Client.Model;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.CustomExceptions;
using IxreNex.DataStorage;
using IxreNex.Models;
using IxreNex.Models.Orchestrator;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;
using IxreNex.Playwright.Services;
using IxreNex.XmlDownload.Entities;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ScrapingServiceCommandProvider;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Queue.Factories.SatServices.ScrapingSat;
using IxreNex.Abstractions.Orchestrator.Queue.Factories.SatServices.WsSat;
using IxreNex.Abstractions.Orchestrator.Queue.Factories.PlatServices;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries.Factories.ScrapingSatServices;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries.Factories.WsSatServices;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries.Factories.PlataformCfdi;
using IxreNex.Models.Download;
using IxreNex.Models.Download.Scraping;
using IxreNex.Models.Enums;
using IxreNex.Models.ADD.Metadata;
using IxreNex.Models.Queue.DTOs;
using IxreNex.Abstractions.Domain;
using IxreNex.XmlDownload.Domain.ValueObjects;
using IxreNex.XmlDownload.Domain.Services;
using IxreNex.XmlDownload.Infrastructure;
using IxreNex.XmlDownload.Repositories;
using IxreNex.XmlDownload.Services;
using IxreNex.XmlDownload.Workers;
using IxreNex.XmlDownload.Notifications;
using IxreNex.XmlDownload.StateMachines;
using IxreNex.XmlDownload.Events;
using IxreNex.XmlDownload.Sintesis;
using IxreNex.XmlDownload.Infrastructure.Requests;
using IxreNex.Network;
using IxreNex.Abstractions.Orchestrator.Queue.RateAndLimits;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.XmlDownload.Domain.Aggregates;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Abstractions.MonitorDownloads;
using IxreNex.Models.ADD.Requests;
using IxreNex.XmlDownload.Validation;
using System.Text.Json;

namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        #region CONFIGURACION DE LOS SERVICIOS ACTIVOS

        /// <summary>
        /// Resuelve docRequest para grupos que no lo traen precargado.
        /// </summary>
        private async Task<List<PackageWorkItem>> ResolveWorkItemsAsync(IEnumerable<RfcGroup> groups)
        {
            var items = new List<PackageWorkItem>();

            foreach (var g in groups)
            {
                // Resolvemos manualmente si no viene precargado
                IxreNex.Models.Storage.Descargas.DownloadRequest docRequest = null;
                if (g.DocRequest != null)
                {
                    docRequest = g.DocRequest;
                }
                else
                {
                    // Groups without a preloaded request are loaded by device key. A null result
                    // is still passed into every work item of that group.
                    docRequest = await IxreNex.Models.Storage.Descargas.DownloadRequest.LoadAsync(g.DeviceKey);
                }

                foreach (var p in g.Packages)
                {
                    // One work item is made per package, and each keeps its group's urgency flag.
                    items.Add(new PackageWorkItem(g.Rfc, docRequest, p, isUrgent: g.IsUrgent));
                }
            }

            return items;
        }
        #endregion

        #region ADD SEND DOCUMENTS

        /// <summary>
        /// Envía documentos pendientes de ADD mediante el buffer de paquetes.
        /// </summary>
        private async Task<IxreNex.Models.Download.StepResponse> SendDocumentsToADDAsync()
        {
            // The buffer decides which documents are collected and sent, and its response is
            // returned unchanged.
            var sendResponse = await _packageBuffer.CollectAndSendAsync();
            return sendResponse;
        }

        /// <summary>
        /// Recupera documentos atorados en estado "ENVIANDO ADD" — los errores no son fatales.
        /// </summary>
        private async Task RecuperarDocumentosEnviandoAddAsync()
        {
            try
            {
                // Every document still in "ENVIANDO ADD" is moved to failed, so a later cycle can
                // resend it instead of leaving it stuck.
                await DownloadReqDocument.UpdateDocumentsToFailAddStatusAsync();
                Console.WriteLine("[INFO] Documentos en ENVIANDO ADD → FALLO ADD (recuperados).");
            }
            catch (Exception ex)
            {
                // No fatal: estos documentos se atenderán en un ciclo posterior.
                Console.WriteLine($"[WARN] No se pudieron recuperar documentos en ENVIANDO ADD " +
                    $"(se manejarán en Stage 2): {ex.Message}");
            }
        }

        /// <summary>
        /// Recupera paquetes READY sin ninguna solicitud CFDI asociada.
        /// </summary>
        private async Task RecuperarPaquetesSinSolicitudCfdiAsync(CancellationToken ct)
        {
            try
            {
                // The cancellation check comes after the update, so a cancel during the call still
                // lets the database change stand. The resulting exception is caught below and only
                // logged.
                var updated = await IxreNex.Models.Storage.Descargas.DownloadReqPackage.UpdatePackagesWithoutCfdiRequestToReadyStatusAsync(ct);
                ct.ThrowIfCancellationRequested();

                if (updated > 0)
                    Console.WriteLine($"[INFO] Paquetes READY sin solicitud CFDI → READY: {updated} recuperados.");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[WARN] No se pudieron recuperar paquetes READY sin solicitud CFDI: {ex.Message}");
            }
        }
        #endregion

        #region DISPATCH EAGER REQUESTS
        
        /// <summary>
        /// Despacha las solicitudes de descarga de forma inmediata:
        /// prepara los paquetes de cada solicitud, los consolida en el buffer central
        /// y los encola cuando el token ya fue establecido.
        /// </summary>
        private async Task DispatchEagerRequestsAsync(ProcessParameter response, CfdiDownloadParameter requestConfig)
        {
            // Acumuladores: junta todos los paquetes que van hacia el buffer
            var consolidatedDocRequests = new Dictionary<string, DownloadRequest>();
            var consolidatedDownloadRequests = new Dictionary<string, DownloadReqPackage>();

            // Metadata downloads are labelled METADATA. Other downloads are labelled ALL when no
            // document type is set and CFDI otherwise. The label is used only in the log.
            string serviceType = requestConfig.download_type == IxreNex.Models.Enums.DownloadType.Metadata ? "METADATA" : (requestConfig.document_type == null ? "ALL" : "CFDI");
            Console.WriteLine($"[DEDUP-ORC] DispatchEager START for {requestConfig.taxpayerid}, type: {serviceType}. Creating new dictionaries...");

            bool hasPackages = response.DocumentRequest != null &&
                              response.DocumentRequest.Any(x => x.Package != null && x.Package.Any());

            // ── PASO 1: Preparar wrappers de paquetes ──────────────────────
            if (hasPackages)
            {
                foreach (var savedDocRequest in response.DocumentRequest)
                {
                    var groups = await DownloadRequestOfPackages.PreparePackageGroupsAsync(savedDocRequest);

                    // A request whose emitted and received groups are both empty or null adds
                    // nothing, not even its request entry.
                    if ((groups.EmittedResult?.Count ?? 0) + (groups.ReceivedResult?.Count ?? 0) == 0)
                        continue;

                    // Acumular en consolidated (para el buffer)
                    consolidatedDocRequests[savedDocRequest.Rfc] = savedDocRequest;
                    if (groups.EmittedResult != null)
                        foreach (var pkg in groups.EmittedResult)
                            consolidatedDownloadRequests[pkg.PackageId] = pkg;
                    if (groups.ReceivedResult != null)
                        foreach (var pkg in groups.ReceivedResult)
                            consolidatedDownloadRequests[pkg.PackageId] = pkg;
                }
            }

            // ── Consolidación SIEMPRE independiente de paquetes ────────
            {
                Console.WriteLine($"[DEDUP-ORC] Consolidando request para solicitudes...");
                // Buscar el request real en response.DocumentRequest o asignarlo por RFC
                var realDocRequest = response.DocumentRequest
                    ?.FirstOrDefault(x => x.Rfc == requestConfig.taxpayerid)
                    ?? await DownloadRequest.AssignBy(requestConfig.taxpayerid);
                // This entry is always written, so the taxpayer is consolidated even when there
                // are no packages.
                consolidatedDocRequests[requestConfig.taxpayerid] = realDocRequest;
                Console.WriteLine($"[DEDUP-ORC] ✅ Consolidado RFC: {requestConfig.taxpayerid} (realDocRequest={realDocRequest?.Rfc ?? "NULL"})");
            }

            // ── PASO 2: CONSOLIDAR UNA VEZ al buffer central ───────────────────
            if (consolidatedDocRequests.Count > 0)
            {
                foreach (var kvp in consolidatedDocRequests)
                    Colored.WriteLine($"[DEDUP-ORCH] RFC consolidado: {kvp.Key}, request.Rfc={kvp.Value?.Rfc ?? "NULL"}");

                // ─── GATE: ¿El token ya fue establecido? ─────
                // AddPackage SIEMPRE se ejecuta; el GATE solo controla el encolado.
                var rfc = requestConfig.taxpayerid;
                
                // The token state is queried only when an official token is present. Without one,
                // the gate counts as open.
                var isTokenEstablished = requestConfig.neddle_official_token?.Tblt_ds_token != null
                    ? await IxreNex.Common.DownloadState.IsTokenEstablishedAsync(rfc)
                    : true; // Sin token → scraping siempre permitido
                
                // An established token needs no wait. Otherwise the buffer is told to wait up to
                // the configured notification time.
                var tokenNotificationWait = isTokenEstablished
                    ? TimeSpan.Zero
                    : DownloadConfiguration.MaxTokenNotificationWait;
                
                // Packages always go to the buffer. The gate below only controls whether they are
                // also enqueued.
                await _packageBuffer.AddPackagesBatchAsync(
                    consolidatedDocRequests.Values,
                    consolidatedDownloadRequests.Values,
                    tokenNotificationWait);

                // ── GATE: Encolar paquetes SI el token ya fue establecido ──────
                if (isTokenEstablished)
                {
                    // Even with the gate open, platform enqueueing happens only when the payment
                    // precheck flag is on, and always at non-urgent priority.
                    if (DownloadConfiguration.SifenaPaymentPrecheck)
                        await _packageBuffer.EncolarPaquetesPlataformaTodosAsync(consolidatedDownloadRequests.Values, isUrgent: false);
                }
                else
                {
                    // With the gate closed nothing is enqueued here. The packages wait in the
                    // buffer for the webhook.
                    Colored.WriteLine($"[DEDUP-ORC] ⌛ GATE CERRADO para {requestConfig.taxpayerid} — Enqueue bloqueado, esperando NombreCompletoContribuyente del webhook", defaultColor: ConsoleColor.DarkYellow);
                }

                Console.WriteLine($"[DEDUP-ORC] DispatchEager DONE for {requestConfig.taxpayerid}");
            }
            else
            {
                Colored.WriteLine($"[DEDUP-ORC] No hay datos para consolidar");
            }
        }
        #endregion
    }
}
