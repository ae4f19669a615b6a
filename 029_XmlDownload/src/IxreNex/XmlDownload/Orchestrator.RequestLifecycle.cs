/*
 * Runs the lifecycle of a company's CFDI download requests: creating one with its emitted and
 * received packages, cancelling it, cleaning up at shutdown, and processing its packages to
 * completion. Creation stores the request in INICIO status, increments the company's pending count
 * and starts stats tracking. Cancellation and completion each write a terminal status and
 * decrement the pending count only when RequestTerminalStateEvaluator.DebeDecrementarPendientes
 * approves the move from the status held before the write. Each of these paths invalidates the
 * process manager's cache entry for the request.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Domain.Services;
using IxreNex.XmlDownload.Stats;

namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        /// <summary>
        /// Returns null when no company matches requestConfig.guidCompany; in that case nothing is
        /// stored, counted or tracked.
        /// </summary>
        public async Task<ProcessParameter> ExecuteDownloadRequestAsync(CfdiDownloadParameter requestConfig)
        {
            // The same new GUID keys the stored request, the pending-count increment and the stats
            // registry entry.
            Guid requestGuid = Guid.NewGuid();
            var companyInfo = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(requestConfig.guidCompany);
            if (companyInfo != null)
            {
                // The request is stored with zero totals. The facade hands back the stored request
                // together with its emitted and received packages, and the result carries all
                // three so that CancelRequestCompleteAsync can reach them later.
                var (request, packageEmited, packageReceived) = await _storageFacade.CrearSolicitudConPaquetesAsync(
                    new DownloadRequest
                    {
                        Directorio = requestConfig.Directory,
                        DownloadGUID = requestGuid,
                        EstatusDescarga = ((int)EDownloadProgress.INICIO).ToString(),
                        FechaSolicitud = DateTime.Now,
                        FechaInicial = requestConfig.FromDate,
                        FechaFinal = requestConfig.ToDate,
                        Rfc = companyInfo.RFC,
                        SoloElementosCancelados = requestConfig.OnlyCancelledItems,
                        TotalEmitidos = 0,
                        TotalRecibidos = 0, 
                        GuidCompany = requestConfig.guidCompany,
                        IncluyeEmitidos = requestConfig.IncludeEmmited,
                        IncluyeRecibidos = requestConfig.IncludeReceived,
                        Prioridad = requestConfig.Prioridad,
                        DSLID = companyInfo.DSLID
                    });

                // Every created request raises the pending count here; the cancel and process
                // paths below are where it is lowered again.
                await _storageFacade.IncrementarPendientesEmpresaAsync(
                    requestConfig.guidCompany,
                    requestGuid,
                    request.FechaSolicitud);
               
             

                RequestStatsRegistry.Instance.StartTracking(
                    requestGuid,
                    companyInfo.RFC,
                    requestConfig.guidCompany
                );

               Console.WriteLine($"[{requestConfig.Rfc}] Solicitud {requestGuid} Creada con estado {EDownloadProgress.INICIO}. Incremento aplicado.");

                return new ProcessParameter
                {
                    Download = request,
                    PackageEmited = packageEmited,
                    PackageReceived = packageReceived,
                   
                };
            }

            return null;
        }

        /// <summary>
        /// Enabling and disabling pass the company straight to the company manager with no checks
        /// of their own.
        /// </summary>
        public async Task DisableCompanyAsync(CompaniesData company)
        {
            await _companyManager.DisableCompany(company);
        }

        public async Task EnableCompanyAsync(CompaniesData company)
        {
            await _companyManager.EnableCompany(company);
        }

        /// <summary>
        /// Does nothing when the response or its request is null. The running process is stopped
        /// before its packages are cancelled, and each package is cancelled only if present.
        /// </summary>
        public async Task CancelRequestCompleteAsync(ProcessParameter response, CfdiDownloadParameter requestConfig)
        {
            if (response?.Download == null)
                return;

            var request = response.Download;
            await _processManager.StopProcessAsync(request.DownloadGUID, requestConfig.guidCompany);

            if (response?.PackageEmited != null)
                _jobCoordinator.CancelPackage(response.PackageEmited.Id, response.PackageEmited.GuidCompany);
            if (response?.PackageReceived != null)
                _jobCoordinator.CancelPackage(response.PackageReceived.Id, response.PackageReceived.GuidCompany);
            _processManager.InvalidateRequestCache(request.DownloadGUID);
            // The status is captured before TryUpdateRequestStatusAsync runs, so the evaluator
            // compares the prior status with CANCELADO. A non-numeric status leaves estatusActual
            // at 0.
            int estatusActual = 0;
            int.TryParse(request.EstatusDescarga, out estatusActual);
            Console.WriteLine($"[{request.Rfc}] Solicitud {request.DownloadGUID} Detenida");

            await _processManager.TryUpdateRequestStatusAsync(request, EDownloadProgress.CANCELADO);
            int targetProgress = (int)EDownloadProgress.CANCELADO;
            if (RequestTerminalStateEvaluator.DebeDecrementarPendientes(estatusActual, targetProgress))
            {
                await _storageFacade.DecrementarPendientesEmpresaAsync(request.GuidCompany);
                Console.WriteLine($"[{request.Rfc}] Decremento pendiente ejecutado en cancelación de solicitud.");
            }
            await _processManager.NotifyCancellationToUIAsync(request.Rfc, request.GuidCompany, request.DownloadGUID);

        }

        /// <summary>
        /// All failures are caught and passed to ExceptionManager rather than rethrown. An
        /// exception partway through the loop therefore leaves the remaining requests unrefreshed.
        /// </summary>
        public async Task FinalCleanUpAsync()
        {
            try
            {

                _processManager.CleanupCache();

                await ReconciliarDocumentosSinArchivoAsync();

                var solicitudesPendientes = await _storageQueryFacade.ObtenerTodasLasSolicitudesPorEmpresaActiva();

                // A request counts as active when its status parses as an integer from INICIO up
                // to, but not including, ERROR. Requests with a non-numeric status are skipped.
                var solicitudesActivas = solicitudesPendientes
                    .Where(s =>
                        int.TryParse(s.EstatusDescarga, out var estatus) &&
                        estatus >= (int)EDownloadProgress.INICIO  &&
                        estatus < (int)EDownloadProgress.ERROR )
                    .ToList();

                foreach (var solicitud in solicitudesActivas)
                {
                    await _processManager.UpdateRequestStatusAsync(solicitud.Rfc, solicitud.GuidCompany, solicitud.DownloadGUID);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "Error crítico en FinalCleanUp", "");
            }
        }

        #region Explorar, Descargar y Procesar ADD / AdEC

        /// <summary>
        /// Coordina el ciclo de vida completo de una solicitud CFDI en paralelo para emitidos y recibidos.
        /// </summary>
        public async Task ProcessDownloadRequestAsync(DownloadRequest request)
        {
            var packages = await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(
                request.Rfc,
                request.GuidCompany,
                request.DownloadGUID);

            var packageList = packages.ToList();

            // With no packages, the request is marked ERROR and the pending count is decremented
            // without consulting the evaluator used on the other paths.
            if (!packageList.Any())
            {
                await _storageFacade.ActualizarCamposSolicitudAsync(
                    request.Rfc,
                    request.GuidCompany,
                    request.DownloadGUID,
                    ((int)EDownloadProgress.ERROR).ToString()
                );
                _processManager.InvalidateRequestCache(request.DownloadGUID);
                await _storageFacade.DecrementarPendientesEmpresaAsync(request.GuidCompany);
                await RefreshCurrentRequestDetailAsync(
                    request.Rfc,
                    request.GuidCompany,
                    request.DownloadGUID
                );
                return;
            }

            // Active services are stopped one package at a time before any parallel work starts.
            foreach (var package in packageList)
            {
                await StopActiveServicesForPackageAsync(package);
            }

            // All packages finish the first phase before any of them starts the SAT phase. If any
            // task throws, Task.WhenAll rethrows and the status update and decrement below are
            // skipped.
            await Task.WhenAll(packageList.Select(pkg => ProcesarPaqueteIndividualAsync(pkg)));
            await Task.WhenAll(packageList.Select(pkg => ProcesarPaqueteSatAsync(pkg)));

            _processManager.InvalidateRequestCache(request.DownloadGUID);

            // This reads the status of the request object that was passed in, captured before
            // COMPLETADO is written, so the evaluator sees the earlier value; a non-numeric status
            // parses as 0.
            int estadoFinalSolicitud;
            int.TryParse(request.EstatusDescarga, out estadoFinalSolicitud);

            await _storageFacade.ActualizarEstadoSolicitudAsync(
                request.Rfc,
                request.GuidCompany,
                request.DownloadGUID,
                ((int)EDownloadProgress.COMPLETADO).ToString()
            );

            if (RequestTerminalStateEvaluator.DebeDecrementarPendientes(
                    estadoFinalSolicitud,
                    (int)EDownloadProgress.COMPLETADO))
            {
                await _storageFacade.DecrementarPendientesEmpresaAsync(request.GuidCompany);
            }

            // The request's identifiers go to this class's own NotifyCancellationToUIAsync even on
            // the completion path.
            await NotifyCancellationToUIAsync(request.Rfc, request.GuidCompany, request.DownloadGUID);
        }


        #endregion
    }
}
