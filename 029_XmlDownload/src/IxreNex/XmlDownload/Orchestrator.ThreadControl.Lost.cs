// A member of the first commit's Orchestrator.ThreadControl.cs that stands nowhere else in the class, moved here
// as it stood. Left out of the build: it needs members no file holds (README).
using SW.Tools;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Add.Schemas.SupportingTypes;
using SyvaTec.Utils;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Services;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.ADD.Models;
using IxreNex.ADD.Models.ParameterModels;
using IxreNex.Common;
using IxreNex.Common.Exceptions;
using IxreNex.DataStorage.Models.Portal;
using IxreNex.Models;
using IxreNex.Models.Côntrol;
using IxreNex.Models.Download;
using IxreNex.Models.Módulo.Portal;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.Session;
using IxreNex.Playwrigh;
using IxreNex.XmlDownload.Factory;
using IxreNex.XmlDownload.JobCoordinator;
using IxreNex.XmlDownload.Managers;
using IxreNex.XmlDownload.PlatformCFDI.Descarga.Service;
using IxreNex.XmlDownload.PlatformCFDI.Packages;
using IxreNex.XmlDownload.SAT.Services;
using IxreNex.XmlDownload.Utilities;
using IxreNex.XmlDownload.Utilities.FilaDescargaPipeline;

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
    #endregion

}
