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
using ExceptionManager = IxreNex.Common.ExceptionManager;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload;

/// <summary>
/// Servicio orquestador que coordina la descarga, scrapping y procesamiento de CFDIs.
/// </summary>
public partial class Orchestrator:IOrchestrator,IDownloadOrchestrator,IDownloadQueryService,ICompanyManager,IAddMetadataService
{
    #region Scraping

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
    internal async void IncreaseTotalCount(object? sender, XmlIncreaseCountEventArgs args)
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
                await this.ValidarPaquetesPermitidosAsync(args.Request.Rfc, args.Request.GuidCompany, args.LimitReached);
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
        // Al detener se cierra el navegador del scraping con sus contextos (como al terminar los scrapings).
        if (_browserManager is not null)
            await _browserManager.ClosePlaywrightContexts();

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
