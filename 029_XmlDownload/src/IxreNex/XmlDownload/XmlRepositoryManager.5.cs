/*
 * Reads per-company caches to answer queries for download requests, for a single document and for
 * the status of a company's current download. RequestCache maps a company guid to its requests,
 * and DocumentCache maps a company guid to its documents. The all-company methods walk the guid
 * list from DataRepoManager and look up each company's entry. The single-company request query may
 * call AddCompany to load a company that is missing from RequestCache or RequestRepo. Every method
 * catches exceptions, passes them to ExceptionManager and returns what it has built so far: a list
 * that is empty or partial, null, or a status that keeps its defaults.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;
using Timer = System.Timers.Timer;
using IxreNex.Addenda.Client;
using SyvaTec.Storage;
using System.Timers;
using System.Net.Http.Headers;
using IxreNex.Common.UsageMonitor;
using IxreNex.Models.Storage;
using IxreNex.XmlDownload.Abstractions;

namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        /// <summary>
        /// Obtiene todas las solicitudes que han sido cacheadas en el diccionario de solicitudes
        /// Debera de llamarse cuando todas las solicitudes hayan sido cacheadas
        /// </summary>
        /// <returns> Regresa la lista de solicitudes que estan cacheadas en el diccionario
        /// </returns>
        public async Task<List<DownloadRequest>> GetAllRequests()
        {
            var solicitudes = new List<DownloadRequest>();
            try
            {
                // Only companies in this list are visited, so a cache entry whose guid is not in
                // the list is not included.
                var listadoCompanias = await DataRepoManager.Instance.GetAllCompaniesGuid().ConfigureAwait(false);
                foreach (var company in listadoCompanias)
                {
                    if (RequestCache.TryGetValue(company, out var companyRequests) && companyRequests.Count > 0)
                    {
                        // ToList builds a new list from the company's values, so the caller gets a
                        // separate list rather than the cache's own collection.
                        solicitudes.AddRange(companyRequests.Values.ToList());

                    }
                }
            }
            catch (Exception e)
            {
                // If a later company fails, the requests already gathered are still returned.
                ExceptionManager.ManageException(e, "GetAllRequests", "");
            }

            return solicitudes;
        }

        /// <summary>
        /// Obtiene todas la solicitudes de una empresa especifica por guid de empresa 
        /// </summary>
        /// <returns>Regresa una lista con las solicitudes de la empresa o una lista vacia si hubo un error</returns>
        public async Task<List<DownloadRequest>> GetAllRequests(string companyGuid, bool TieneFiel)
        {
            var solicitudes = new List<DownloadRequest>();
            try
            {
                // A deleted company gets an empty list, and the caches are not touched.
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return solicitudes;
                }

                // A cached, non-empty set is returned as is, whatever the value of TieneFiel.
                if (RequestCache.TryGetValue(companyGuid, out var solicitudEmpresa) && solicitudEmpresa.Count > 0)
                {
                    return solicitudEmpresa.Values.ToList();

                }

                // An entry that is present but empty is reloaded only when RequestRepo lacks the
                // guid. When TieneFiel is false, no load is tried and the empty list is returned.
                if ((!RequestCache.ContainsKey(companyGuid) || !RequestRepo.ContainsKey(companyGuid)) && TieneFiel)
                {
                    AddCompany(companyGuid);
                    // The cache is read again after AddCompany; if the entry is still missing or
                    // empty, control falls through to the empty list.
                    if (RequestCache.TryGetValue(companyGuid, out var reqGetOrUpt) && reqGetOrUpt.Count > 0)
                    {
                        return reqGetOrUpt.Values.ToList();

                    }
                
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "GetAllRequests(string companyGuid)", "");
            }

            return solicitudes;
        }

        /// <summary>
        /// Obtiene el documento especificado por UUID buscandolo en el cache de documentos de todas las empresas
        /// </summary>
        public async Task<DownloadReqDocument> GetDocumentByUuid(Guid uuid)
        {
            DownloadReqDocument documentReturned = null;
            try
            {
                var listadoCompanias = await DataRepoManager.Instance.GetAllCompaniesGuid().ConfigureAwait(false);
                foreach (var company in listadoCompanias)
                {
                    // Companies are searched in the order the guid list gives them, and the first
                    // document with a matching uuid ends the loop.
                    if (DocumentCache.TryGetValue(company, out var documentos) && documentos.Count > 0)
                    {
                        if (documentos.TryFirstOrDefault(x => x.uuid == uuid, out var doc))
                        {
                            documentReturned = doc;
                            break;
                        }
                    
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "GetDocumentByUuid", "");
            }

            // This is null when no company holds that uuid or when an error was caught.
            return documentReturned;
        }

        /// <summary>
        /// Obtiene el estado de la ultima solicitud de descarga de la empresa
        /// </summary>
        public async Task<CompanyDownloadRequestStatus> GetLastRequestStatus(string companyGuid)
        {
            var requestReturnStatus = new CompanyDownloadRequestStatus();
       
            try
            {
                // These defaults stay in place when the company has no cached requests or none is
                // pending.
                requestReturnStatus.CompanyGuid = companyGuid;
                requestReturnStatus.lastRequestOnProcess = "Sin solicitud activa";
                requestReturnStatus.DownloadGuid = Guid.Empty;
                if (RequestCache.TryGetValue(companyGuid, out var reqCache) && reqCache.Count > 0)
                {
                    var solCompany = reqCache.Values.ToList().OrderByDescending(x => x.FechaFinal).ToList();
                    var lastRequest = solCompany.First().FechaFinal;
                    // No FechaFinal exceeds the maximum, so the filter keeps every request.
                    // requestDate becomes the latest FechaSolicitud overall: with FechaSolicitud
                    // on day 5 and day 9, it takes day 9.
                    var lastCompleted = solCompany.Where(x => x.FechaFinal <= lastRequest).OrderByDescending(x => x.FechaSolicitud).ToList();
                    requestReturnStatus.requestDate = lastCompleted.First().FechaSolicitud;
                    // Status is compared by the enum's name as text. lastRequestDate stays unset
                    // when no request is Finalizado.
                    var lastCompletedDate = solCompany.Where(x => x.EstatusDescarga == $"{EDownloadProgress.Finalizado}")
                        .OrderByDescending(x => x.FechaFinal)
                        .FirstOrDefault();
                    if (lastCompletedDate != null)
                    {
                        requestReturnStatus.lastRequestDate = lastCompletedDate.FechaFinal;
                    }

                    // Only Descargando and Pendiente requests count as in process.
                    var solAwaitingProcess = solCompany.Where(x => x.EstatusDescarga == $"{EDownloadProgress.Descargando}" || x.EstatusDescarga == $"{EDownloadProgress.Pendiente}").ToList();
                    if (solAwaitingProcess.Count > 0)
                    {
                        var urgentesClients = solAwaitingProcess.Where(x => x.Prioridad == EPriority.Cliente.ToString()).ToList();
                        // Any waiting request older than 31 days joins this group whatever its
                        // priority, so an old Asincronico request outranks newer Asincronico ones.
                        var urgentesValidacion = solAwaitingProcess.Where(x =>
                                x.FechaSolicitud < DateTime.Now.AddDays(-31) ||
                                x.Prioridad == EPriority.Validacion.ToString())
                            .ToList();
                        var urgentesAsincronico = solAwaitingProcess.Where(x => x.Prioridad == EPriority.Asincronico.ToString()).ToList();
                        var requestToCheck = new DownloadRequest();
                        // The groups are tried in order Cliente, then validation or old, then
                        // Asincronico, and the latest FechaFinal wins within a group. If the
                        // waiting requests have none of these priorities, First throws and the
                        // catch returns the defaults.
                        if (urgentesClients is {Count: > 0})
                        {
                            requestToCheck = urgentesClients!.OrderByDescending(x => x.FechaFinal).First();
                        }
                        else if (urgentesValidacion is {Count: > 0})
                        {
                            requestToCheck = urgentesValidacion!.OrderByDescending(x => x.FechaFinal).First();
                        }
                        else
                        {
                            requestToCheck = urgentesAsincronico!.OrderByDescending(x => x.FechaFinal).First();
                        }
                            requestReturnStatus.DownloadGuid = requestToCheck.DownloadGUID;
                        // Progress is the sum of DocumentosCompletados over that download's
                        // packages, shown as completed/total. For example, packages with 10, 5 and
                        // 0 done and TotalDocumentos 40 give "15/40". When there are no packages,
                        // the text stays at its default even though DownloadGuid is set.
                        var packages = await GetAllPackagesByDownloadGuid(companyGuid,requestToCheck.DownloadGUID).ConfigureAwait(false);
                        if (packages.Count > 0)
                        {
                            var totalOK = packages.Sum(x => x.DocumentosCompletados);
                            requestReturnStatus.lastRequestOnProcess = $"{totalOK}/{requestToCheck.TotalDocumentos}";
                        }

                        requestToCheck = null;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "GetLastRequestStatus", "");
            }
                return requestReturnStatus;
        }

    }



}
