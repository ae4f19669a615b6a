/*
 * Reloads request details for the UI and turns queued RFC groups into package work items.
 * RefreshCurrentRequestDetailAsync reads a request and its packages from storage and passes them
 * to OnRefreshDetailIfCurrentRequest. ResolveWorkItems walks each group, download group and
 * service item, looks up the package's request and FIEL parameters, and builds one PackageWorkItem
 * for each package it can resolve. Both methods log errors through ExceptionManager and do not
 * rethrow them.
 */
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
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RfcGroup = IxreNex.Models.Queue.RfcGroup;
namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator
    {
        /// <summary>
        /// If the request is not found, no event is raised; any exception is logged and swallowed.
        /// </summary>
        private async Task RefreshCurrentRequestDetailAsync(string rfc, Guid companyGuid, Guid downloadGuid, DownloadReqPackage? package = null)
        {
            try
            {
                var dr = await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid);
                if (dr == null) return;
                // A null package list becomes an empty list, so the event still fires with zero
                // packages.
                var paquetes = (await _storageQueryFacade.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid))?.ToList() ?? new List<DownloadReqPackage>();
                var item = new ObservableDownloadItem
                {
                    EProgress = dr.Progress,
                    DownloadRequest = dr,
                    DownloadReqPackage = package ?? paquetes.FirstOrDefault()
                };
                OnRefreshDetailIfCurrentRequest?.Invoke(this, new CFDIDownloadedEventArgs(item, paquetes));
            }
            catch (Exception ex) { ExceptionManager.ManageException(ex, "RefreshCurrentRequestDetailAsync"); }
        }

        private async Task<List<PackageWorkItem>> ResolveWorkItems(IEnumerable<RfcGroup> groups)
        {
            var items = new List<PackageWorkItem>();

            foreach (var group in groups)
            {
                foreach (var service in group.DownloadGroups)
                {
                    foreach (var qitem in service.ServiceItems)
                    {
                        // Service items that are null or have no package are skipped without
                        // logging.
                        if (qitem?.Package == null) continue;

                        try
                        {
                            var key = new ServiceKey(qitem.Package);
                            // The request is found by the package's company and download GUIDs,
                            // not by the group's.
                            var request = await GetRequest(qitem.Package.GuidCompany, qitem.Package.DownloadGuid);

                            // A package whose request cannot be found is dropped silently, with no
                            // log entry.
                            if (request == null) continue;

                            // The FIEL parameters are keyed by the request's company, while Rfc
                            // and GuidCompany on the work item come from the group.
                            var param = await GetFielParameters(request.GuidCompany);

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
                            // A failure affects only this service item; the loops go on with the
                            // next one.
                            ExceptionManager.ManageException(ex, $"ResolveWorkItems RFC:{group.Rfc} Pkg:{qitem.Package?.Id}");
                        }
                    }
                }
            }
            // Items keep the order of the nested loops. For example, two groups with three items
            // each, where one request is missing, give five work items.
            return items;
        }




    }
}
