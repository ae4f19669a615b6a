/*
 * Handles failure events raised for one package of a download request, with one handler for the
 * download service and one for the metadata service. Each handler reads the failed package from
 * storage and returns early if it already has one of a set of statuses. Otherwise it stops the
 * active services of every package in the same request and marks as Error each one that is not
 * already Descargado or Error. It then records the error text on the request, syncs the failed
 * package, drops the request cache, recomputes the request status, refreshes the current request
 * detail and notifies clients. For a terminal FIEL message, the metadata handler marks only the
 * failed package as Error and stops no services.
 */
using Microsoft.Playwright;
using System;
using System.Linq;
using SyvaTec.Common;
using SyvaTec.Processors.Descargas;
using SyvaTec.XmlDownload.UI;
using SyvaTec.Common;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Models;
using IxreNex.Models.Storage.ADD;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Managers;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Orquestador de descarga de paquetes y coordinación del flujo operativo
    /// del Bot: solicitudes, procesamiento, carga ADD, alta de información y
    /// reportes.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        /// <summary>
        /// Handles a failure reported by the download service for one package of a request. Being
        /// async void, exceptions are not returned to the raiser of the event; they are passed to
        /// ExceptionManager here.
        /// </summary>
        private async void HandleDownloadServiceError(XmlProgressEventArgs args)
        {
            // The request (download) and the failed package are both taken from the event args.
            // Rfc, GuidCompany and DownloadGUID identify the request, and package.GuidCompany with
            // package.Id identify the package.
            var download = args.Download;
            var package = args.Package;
            try
            {

            #region FASE 3 - Detener servicios y actualizar estado
            // The stored package, not the event args, decides whether to continue, so a package
            // already settled by another path is left alone.
            var pkg = await _storageQueryFacade.ObtenerPaquetePorIdAsync(
                download.Rfc, package.GuidCompany, package.Id);

            // A package already Descargado or Error ends the handler before any services are
            // stopped or statuses changed. A package not found in storage (null) goes on to the
            // full error path.
            if (pkg != null && (string.Equals(pkg.EstatusDescarga, EstatusSolicitudType.Descargado) || string.Equals(pkg.EstatusDescarga, EstatusSolicitudType.Error)))
                return;

            // Detenemos los servicios activos de cada paquete de la solicitud.
            var solicitud = await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(
                download.Rfc, download.GuidCompany, download.DownloadGUID);
            // A null package list skips the stop-and-mark loop, but the request still gets its
            // error text and status update below.
            var paquetes = solicitud == null ? null : solicitud.ToList();
            if (paquetes != null)
            {
                foreach (var paqueteSolicitud in paquetes)
                {
                    // Services are stopped for every package in the request, including ones
                    // already Descargado or Error, before any status is written.
                    await StopActiveServicesForPackageAsync(paqueteSolicitud);

                    // Solo actualizar si el paquete NO está ya descargado
                    if (!string.Equals(paqueteSolicitud.EstatusDescarga, EstatusSolicitudType.Descargado) &&
                        !string.Equals(paqueteSolicitud.EstatusDescarga, EstatusSolicitudType.Error))
                    {
                        // For example, with three packages in states Descargado, Pendiente and
                        // Error, only the second is set to Error here. The other two keep their
                        // status.
                        await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(
                           download.Rfc,
                           paqueteSolicitud.GuidCompany,
                           paqueteSolicitud.Id,
                           EstatusSolicitudType.Error);
                    }
                }
            }
            #endregion

            #region FASE 4 - Registrar fallo de la solicitud
            // The text stored as the request error is args.Message when it is not empty. Otherwise
            // it falls back to the current local date and time as a string.
            var errorDate = !string.IsNullOrEmpty(args.Message) ? args.Message : DateTime.Now.ToString();

            // The error is recorded on the request before the failed package is synced and before
            // the request status is recomputed.
            await _processManager.UpdateRequestErrorAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                errorDate);

            // Refresco puntual del paquete que terminó con error (no tocar los demás)
            await _processManager.SyncPackageFullAsync(download.Rfc, package.GuidCompany, package.Id);

            // The request's cache entry is invalidated before UpdateRequestStatusAsync runs, so
            // the status update follows the package changes made above.
            _processManager.InvalidateRequestCache(download.DownloadGUID);
            await _processManager.UpdateRequestStatusAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID);
            #endregion

            #region FASE 5 - Refrescar detalle y notificar a clientes
            // In this handler the current request detail is refreshed before clients are notified.
            // The metadata handler uses the opposite order.
            await RefreshCurrentRequestDetailAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                package);

            // Clients are notified with the failed package, not with the whole list of changed
            // packages.
            await NotifyUpdateDownloadAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                package);
            #endregion
            }
            catch (Exception ex)
            {
                // Because the handler is async void, this is the only place its awaited failures
                // are caught and reported.
                ExceptionManager.ManageException(ex, "HandleDownloadServiceError");
            }
        }
        
        /// <summary>
        /// Maneja errores del servicio de metadatos y actualiza en el Storage el estado
        /// de los paquetes y de la solicitud.
        /// </summary>
        /// <param name="args">Argumentos del evento con información del paquete</param>
        private async void HandleMetadataServiceError(XmlProgressEventArgs args)
        {
            // This handler reads the same args as the download handler, but it checks the message
            // before touching storage.
            var download = args.Download;
            var package = args.Package;

            // Si el worker detectó FIEL terminal, NO reanudar el paquete.
            // El rescate diferido lo hace el worker.
            if (!string.IsNullOrEmpty(args.Message) &&
                (args.Message.Contains("FIEL_TERMINAL") || 
                 args.Message.Contains("FielInvalidaException") ||
                 FielValidator.EsErrorDeFielPlataforma(args.Message)))
            {
                // A FIEL branch is taken when the message contains "FIEL_TERMINAL" or
                // "FielInvalidaException", or when FielValidator.EsErrorDeFielPlataforma accepts
                // it. It has its own try block, separate from the general path's.
                try
                {
                    // Only the failed package is set to Error. Other packages in the request keep
                    // their status and their services are not stopped.
                    await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(
                        download.Rfc,
                        package.GuidCompany,
                        package.Id,
                        EstatusSolicitudType.Error);

                    // The stored request error prefixes the original message, so the FIEL cause
                    // stays visible next to the worker's text.
                    var mensaje = $"FIEL inválida (consenso terminal): {args.Message}";
                    await _processManager.UpdateRequestErrorAsync(
                        download.Rfc,
                        download.GuidCompany,
                        download.DownloadGUID,
                        mensaje);

                    // Refresco puntual del paquete (error) para no degradar el resto de paquetes
                    await _processManager.SyncPackageFullAsync(
                        download.Rfc, package.GuidCompany, package.Id);

                    // The sequence matches the general path: error text, then package sync, then
                    // cache invalidation, then request status.
                    _processManager.InvalidateRequestCache(download.DownloadGUID);
                    await _processManager.UpdateRequestStatusAsync(
                        download.Rfc, download.GuidCompany, download.DownloadGUID);
                    await NotifyUpdateDownloadAsync(
                        download.Rfc, download.GuidCompany, download.DownloadGUID, package);
                    await RefreshCurrentRequestDetailAsync(
                        download.Rfc, download.GuidCompany, download.DownloadGUID, package);

                    // An infrastructure log entry records the RFC and package id once the FIEL
                    // outcome has been written.
                    WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_METADATA_ERROR",
                        $"RFC:{download.Rfc} PKG:{package.Id} — Paquete marcado ERROR por FIEL inválida. Consenso evaluado en worker.");
                }
                catch (Exception ex)
                {
                    // Failures in the FIEL branch are reported under a distinct tag, so they can
                    // be told apart from general-path failures.
                    ExceptionManager.ManageException(ex, "HandleMetadataServiceError.FielTerminal");
                }
                // The return keeps a FIEL failure from also running the general path, which would
                // stop services for the whole request.
                return;
            }
            try
            {

            #region FASE 3 - Detener servicios y actualizar estado
            // As in the download handler, the stored package state controls the early exit.
            var pkg = await _storageQueryFacade.ObtenerPaquetePorIdAsync(
                download.Rfc, package.GuidCompany, package.Id);

            // The early-exit statuses here (Finalizado, Entregado, Sincronizado) differ from the
            // download handler's. A package already Descargado or Error therefore still runs the
            // rest of this path.
            if (pkg != null && (string.Equals(pkg.EstatusDescarga, EstatusSolicitudType.Finalizado) || string.Equals(pkg.EstatusDescarga, EstatusSolicitudType.Entregado) || string.Equals(pkg.EstatusDescarga, EstatusSolicitudType.Sincronizado)))
                return;

            // Detenemos los servicios activos de cada paquete de la solicitud.
            var solicitud = await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(
                download.Rfc, download.GuidCompany, download.DownloadGUID);
            // A null result skips the loop, and the request-level updates below still run.
            var paquetes = solicitud == null ? null : solicitud.ToList();
            if (paquetes != null)
            {
                foreach (var paqueteSolicitud in paquetes)
                {
                    // Services are stopped for every package in the request before any Error
                    // status is written.
                    await StopActiveServicesForPackageAsync(paqueteSolicitud);

                    // Solo actualizar si el paquete NO está ya en estado final
                    if (!string.Equals(paqueteSolicitud.EstatusDescarga, EstatusSolicitudType.Descargado) && 
                        !string.Equals(paqueteSolicitud.EstatusDescarga, EstatusSolicitudType.Error))
                    {
                        // Packages that are Descargado or Error keep their status. All others are
                        // set to Error.
                        await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(
                           download.Rfc,
                           paqueteSolicitud.GuidCompany,
                           paqueteSolicitud.Id,
                           EstatusSolicitudType.Error);
                    }
                }
            }
            #endregion

            #region FASE 4 - Notificar fallo a clientes
            // The request error text is args.Message when it is not empty, otherwise the current
            // local date and time.
            var errorDate = !string.IsNullOrEmpty(args.Message) ? args.Message : DateTime.Now.ToString();

            // Before this request-level update, the package statuses above are already written.
            await _processManager.UpdateRequestErrorAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                errorDate);

            // Refresco puntual del paquete que terminó con error (no tocar los demás)
            await _processManager.SyncPackageFullAsync(download.Rfc, package.GuidCompany, package.Id);

            // The cache is invalidated first, then the request status is recomputed.
            _processManager.InvalidateRequestCache(download.DownloadGUID);
            await _processManager.UpdateRequestStatusAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID);

            // This handler notifies clients before refreshing the detail, the opposite order from
            // HandleDownloadServiceError.
            await NotifyUpdateDownloadAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                package);
            #endregion

            #region FASE 5 - Refrescar detalle de la solicitud actual
            // The refresh runs after the notification and uses the same request identifiers and
            // failed package.
            await RefreshCurrentRequestDetailAsync(
                download.Rfc,
                download.GuidCompany,
                download.DownloadGUID,
                package);
            #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the general path ends here, since an async void method cannot
                // return it to the caller that raised the event.
                ExceptionManager.ManageException(ex, "HandleMetadataServiceError");
            }
        }
    }
}
