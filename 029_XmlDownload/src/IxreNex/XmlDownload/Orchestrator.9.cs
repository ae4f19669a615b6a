using SW.Tools;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Utils;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Playwrigh;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload;

/// <summary>
/// Servicio orquestador que coordina la descarga, scrapping y procesamiento de CFDIs.
/// </summary>
public partial class Orchestrator:IOrchestrator,IDownloadOrchestrator,IDownloadQueryService,ICompanyManager,IAddMetadataService
{
    #region Scraping

    public async Task ReviewMetadataPackage(
        DownloadRequest downloadRequest,
        CfdiDownloadParameter cfdiDownloadParameter,
        DownloadReqPackage package1,
        DownloadReqPackage package2,
        CancellationToken ct)
    {
        try
        {
            // =======================================================
            // ARMAR LISTA DE PAQUETES TÁCTICAMENTE
            // =======================================================
            var packages = new List<DownloadReqPackage> { package1 };
            // Reference comparison only. If the same instance is passed twice, it is scraped once.
            if (package2 != null && package2 != package1)
                packages.Add(package2);

            // package1 may be null, and this filter drops it.
            var validPackages = packages.Where(p => p != null).ToList();

            // =======================================================
            // TASKS CON ESPERA ENTRE LANZAMIENTOS
            // =======================================================
            var tasks = new List<Task>();
            var delay = 100; // primera espera 0.1 segundo

            foreach (var package in validPackages)
            {
                var key = new ServiceKey(package);
                // A package whose key is already being scraped is skipped, so the same package
                // never runs two scrapes at once.
                if (_scrapingDictionary.ContainsKey(key.Key))
                    continue;

                // A MaxScrapingWorkers of zero means no limit. The count is read before the new
                // task adds its entry, and entries are added later after the delay, so two
                // packages started in one call can both pass this check.
                var maxWorkers = _parameters.MaxScrapingWorkers;
                // calcular límite de concurrencia
                if (maxWorkers != 0 && _scrapingDictionary.Count >= maxWorkers)
                    break;

                // Capturar variables locales para el closure
                var currentPackage = package;
                var currentDelay = delay;                    

                // Each task waits its own staggered delay before starting, so scrapes begin 100 ms
                // apart: the first package waits 100 ms and the second 200 ms. The delay uses ct,
                // so cancelling during the wait ends the task with OperationCanceledException.
                var task = System.Threading.Tasks.Task.Run(async () =>
                {
                    // Esperar delay si es necesario
                    if (currentDelay > 0)
                        await Task.Delay(currentDelay, ct);

                    var dictionary = new ScrapingCfdiDownloadDictionary(key);
                    _scrapingDictionary.TryAdd(key.Key, dictionary);

                    var packageResult = await dictionary.Scrap(currentPackage, downloadRequest, cfdiDownloadParameter);

                    // wsSat, wsPlat and the download service are started only once per key. A
                    // later pass for the same package reuses what is already running instead of
                    // starting a second set.
                    if (!_wsSatDictionary.ContainsKey(key.Key))
                    {
                        _wsSatDictionary.TryAdd(key.Key, dictionary.wsSat);
                        // Each synchronization request is handled on its own fire-and-forget task,
                        // so the wsSat callback never blocks. Failures in IncreaseScrappCount or
                        // Scrap are swallowed there and never reach the caller.
                        _ = dictionary.wsSat.GetRequests((synchronizationRequest, guidCompany, rfc) =>
                        {
                            _ = System.Threading.Tasks.Task.Run(async () =>
                            {
                                try
                                {
                                    await this.IncreaseScrappCount(new Guid(guidCompany), rfc, false);
                                    await this.Scrap(synchronizationRequest);
                                }
                                catch { }
                            });
                        });
                        _ = StartWsPlat(dictionary, currentPackage);
                        _ = StartDownloadService(dictionary, currentPackage);
                    }

                    // The entry is removed as soon as Scrap returns, so the concurrency count only
                    // reflects scrapes in progress. Services started by the inner block are
                    // tracked in the other dictionaries and outlive this entry.
                    _scrapingDictionary.TryRemove(key.Key, out _);
                }, ct);

                tasks.Add(task);

                // Incrementar delay para el siguiente paquete (100ms más)
                delay += 100;
            }


            // =======================================================
            // ESPERAR A QUE TERMINEN TODAS LAS TAREAS
            // =======================================================
            if (tasks.Any())
            {
                try
                {
                    // Browser contexts are closed only after every scrape task has finished. A
                    // cancelled or failed task skips the close and jumps to the handlers below.
                    await Task.WhenAll(tasks);

                    if (_browserManager is not null)
                    {
                        await _browserManager.ClosePlaywrightContexts();
                    }
                }
                catch (OperationCanceledException)
                {
                    // Este error es esperado al cancelar el orchestrador
                }
                catch (Exception e)
                {
                    ExceptionManager.ManageException(e, "Error en procesamiento final");
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Este error es esperado al cancelar el orchestrador
        }
        catch (Exception ex)
        {
            ExceptionManager.ManageException(ex, $"Problema al revisar el metadata: ReviewMetadataPackage");
        }
    }

    /// <summary>
    /// Cierra todos los contextos de Playwright abiertos por compañía.
    /// </summary>
    /// <returns></returns>
    private async Task CloseBrowserContextsAsync()
    {
        var browserManager = _browserManager;
        if (browserManager is null)
            return;

        // The keys are copied with ToList first, because CloseContextAsync can change
        // CompanyContexts while the loop is still enumerating it.
        foreach (var companyKey in browserManager.CompanyContexts.Keys.ToList())
        {
            await browserManager.CloseContextAsync(companyKey);
        }
    }
    #endregion

    #region Manejo de Hilos


    /// <summary>
    /// async void event handler. Every exception is caught here, because an unhandled one would
    /// escape to the synchronization context and could crash the process.
    /// </summary>
    private async void IncreaseTotalCount(object? sender, XmlIncreaseCountEventArgs args)
    {
        try
        {
            // =======================================================
            // ENTRADA: argumentos del evento
            // =======================================================
            if (args.Request == null)
                return;

            // LimitReached alone is enough to record a count, so that the limit state gets passed
            // on to IncreaseScrappCount.
            if (args.IncreaseScrappCount == true || args.LimitReached == true)
                // Incrementar el registro de ScrappCount
                await this.IncreaseScrappCount(args.Request.GuidCompany, args.Request.Rfc, args.LimitReached);
        }
        catch (Exception ex) { }
    }

    /// <summary>
    /// Detiene todos los servicios activos (Download, Scrapping, WsSat, WsPlat) para un paquete específico.
    /// </summary>
    /// <param name="package"></param>
    /// <returns></returns>
    public async Task StopActiveServicesForPackageAsync(DownloadReqPackage package)
    {
        try
        {
            // The same key string selects the entry in all four dictionaries. A null string
            // becomes an empty key, which simply finds nothing.
            string? keyStr = new ServiceKey(package).ToString();

            // -----------------------------------------------
            // Cancelar los trabajos del paquete en el coordinador
            // -----------------------------------------------
            _jobCoordinator.CancelPackage(package.Id, package.GuidCompany);

            // -----------------------------------------------
            // Detener y remover ScrapLogic del paquete
            // -----------------------------------------------
            if (_scrapingDictionary.TryRemove(keyStr ?? "", out var scrapingDictionary))
            {
                try
                {
                    await scrapingDictionary.StopProcessAsync();
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"[ERROR-STOP] StopScraping {keyStr}");
                }
            }

            // -----------------------------------------------
            // Detener y remover wsSat del paquete
            // -----------------------------------------------
            if (_wsSatDictionary.TryRemove(keyStr ?? "", out var wsSat))
            {
                try
                {
                    wsSat.Stop();
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"[ERROR-STOP] StopWsSat {keyStr}");
                }
            }

            // -----------------------------------------------
            // Detener y remover downloadService del paquete
            // -----------------------------------------------
            if (_downloadServiceDictionary.TryRemove(keyStr ?? "", out var downloadService))
            {
                try
                {
                    downloadService.Kill();
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"[ERROR-STOP] KillDownload {keyStr}");
                }
            }

            // -----------------------------------------------
            // Detener y remover wsPlat del paquete
            // -----------------------------------------------
            if (_wsPlatDictionary.TryRemove(keyStr ?? "", out var wsPlat))
            {
                try
                {
                    wsPlat.Stop();
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"[ERROR-STOP] StopWsPlat {keyStr}");
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionManager.ManageException(ex, "StopActiveServicesForPackageAsync");
        }
    }

    /// <summary>
    /// Detiene los ciclos de trabajo, el envío a ADD y espera el cierre del ciclo central.
    /// </summary>
    /// <returns></returns>
    public async Task Stop()
    {
        // Cancelling first signals the central loop and any ct-bound work, so the worker loops see
        // cancellation while StopAsync waits on them.
        _cts?.Cancel();

        // -----------------------------------------------
        // Detener cada ciclo de trabajo
        // -----------------------------------------------
        foreach (var workerLoop in _workerLoops)
        {
            try
            {
                // Worker loops are stopped one after another. An exception from one loop is
                // ignored so the rest still get stopped.
                await workerLoop.StopAsync();
            }
            catch { }
        }

        _addDocumentSender.StopLoop();

        // -----------------------------------------------
        // Esperar el ciclo central con tiempo límite
        // -----------------------------------------------
        if (_workerTask != null && !_workerTask.IsCompleted)
        {
            try
            {
                try
                {
                    var timeout = TimeSpan.FromSeconds(12);
                    // The wait for the central loop is capped at 12 seconds. If the loop is still
                    // running after that, only a log entry is made and Stop returns anyway.
                    var completed = await Task.WhenAny(_workerTask, Task.Delay(timeout)).ConfigureAwait(false);

                    if (completed != _workerTask)
                        ExceptionManager.ManageException(null, "Orchestrator: Timeout 12s al detener el CentralLoop");
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "Orchestrator.Stop");
                }
            }
            finally
            {
                // The token source is disposed and cleared only when a central loop task was still
                // running. If _workerTask is null or already finished, _cts keeps its cancelled
                // instance.
                _cts?.Dispose();
                _cts = null;
            }
        }
    }

    #endregion

    #region ADD Sender

    /// <summary>
    /// Llama los documentos de la cola y los envia a ADD
    /// </summary>
    /// <returns></returns>
    public async Task<StepResponse> SendDocumentsToADD()
    {
        return await _addDocumentSender.SendDocumentsToADDAsync();
    }

    #endregion

}
