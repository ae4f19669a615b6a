using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDowload.SAT;
using IxreNex.XmlDowload.SAT.Models;
using IxreNex.XmlDowload.SAT.Client;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator
    {
        /// <summary>
        /// Rebuilds the display state of one download request and raises CFDIDownloaded with it.
        /// Any failure is logged and swallowed, so callers never see an exception from a refresh.
        /// </summary>
        private async Task RefreshCurrentRequestDetailAsync(string rfc, Guid companyGuid, Guid downloadGuid, DownloadReqPackage? package)
        {
            try
            {
                var dr = await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid);
                // A request that no longer exists raises no event at all.
                if (dr == null) return;
                // A null package list becomes an empty list, so the event always carries a
                // non-null collection.
                var paquetes = (await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid))?.ToList() ?? new List<DownloadReqPackage>();
                var item = new ObservableDownloadItem
                {
                    EProgress = dr.Progress,
                    DownloadRequest = dr,
                    DownloadReqPackage = package ?? paquetes.FirstOrDefault()
                };
                CFDIDownloaded?.Invoke(this, new CFDIDownloadedEventArgs(item, paquetes));
            }
            catch (Exception ex) { ExceptionManager.ManageException(ex, "RefreshCurrentRequestDetailAsync"); }
        }

        /// <summary>
        /// Flattens groups, download groups and service items into work items. Items with no
        /// package or no stored request are skipped, and a failing item is logged without stopping
        /// the rest.
        /// </summary>
        private async Task<List<PackageWorkItem>> ResolveWorkItems(IEnumerable<RfcGroup> groups)
        {
            var items = new List<PackageWorkItem>();

            foreach (var group in groups)
            {
                foreach (var service in group.DownloadGroups)
                {
                    foreach (var qitem in service.ServiceItems)
                    {
                        if (qitem?.Package == null) continue;

                        try
                        {
                            // The key is built before the lookups, so a package that makes
                            // ServiceKey throw is logged and dropped like a failed lookup.
                            var key = new ServiceKey(qitem.Package);
                            var request = await GetRequest(qitem.Package.GuidCompany, qitem.Package.DownloadGuid);

                            if (request == null) continue;

                            // The download parameter is looked up once per item, even when several
                            // items share a company.
                            var param = await GetCfdiDownloadParameter(request.GuidCompany);

                            items.Add(new PackageWorkItem
                            {
                                Key = key,
                                Request = request,
                                Package = qitem.Package,
                                CfdiParam = param,
                                Rfc = group.Rfc,
                                GuidCompany = group.GuidCompany
                            });
                        }
                        catch (Exception ex)
                        {
                            ExceptionManager.ManageException(ex, $"ResolveWorkItems RFC:{group.Rfc} Pkg:{qitem.Package?.Id}");
                        }
                    }
                }
            }
            return items;
        }




        /// <summary>
        /// Re-validación de FIEL. Itera todas las empresas activas con FIEL y llama
        /// ValidarCertificados() en paralelo, actualizando el estado en BD y emitiendo el log a stdout.
        /// </summary>
        public async Task RevalidarFielAsync(CancellationToken token = default)
        {
            try
            {
                var empresas = await _storageQueryFacade.ObtenerEmpresasActivasAsync();
                var conFiel = empresas.Where(e => e.TieneFIEL).ToList();

                if (!conFiel.Any()) return;

                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [FIEL] Revalidando {conFiel.Count} empresas en background...");

                // The user token is obtained once and shared by every parallel validation.
                var userToken = _impersonator.ObtenerUserToken();
                using SemaphoreSlim semaphore = new(5);

                var actualizaciones = new ConcurrentBag<(Guid Guid, string Status)>();

                // At most five companies are validated at the same time, and each releases its
                // slot in finally.
                await Task.WhenAll(conFiel.Select(async empresa =>
                {
                    // Cancellation while waiting throws before the try, so no slot is released for
                    // a slot never taken.
                    await semaphore.WaitAsync(token).ConfigureAwait(false);
                    try
                    {
                        using GeneradorUrlSat satFiel = new(_proxy.Current);
                        satFiel.CrearCadenaAutenticacion(_serviceFactory.PathFileFiel, empresa.GuidCompany.ToString());
                        await satFiel.AsignarSesionAsync(userToken).ConfigureAwait(false);

                        var (result, dataCert) = satFiel.ValidarCertificados();
                        // A valid certificate is stored as "SI"; otherwise the certificate's own
                        // status text is stored.
                        string status = result ? "SI" : dataCert.Status;
                        actualizaciones.Add((empresa.GuidCompany, status));

                        Console.WriteLine($"[FIEL] Guid={empresa.GuidCompany} | выдід={status} | Serial={dataCert.NoSerie}");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, $"RevalidarFielAsync GUID={empresa.GuidCompany}");
                    }
                    finally { semaphore.Release(); }
                }));

                // A company whose validation failed adds nothing, so its stored status stays as it
                // was.
                if (actualizaciones.Any())
                {
                    await _storageFacade.ActualizarEstatusFielBulkAsync(actualizaciones.ToList(), token);
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [FIEL] {actualizaciones.Count} estados actualizados en Master.db.");
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { ExceptionManager.ManageException(ex, "RevalidarFielAsync"); }
        }

    }
}
