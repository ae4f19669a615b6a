using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Storage;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Requests;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Download;
using IxreNex.XmlDownload.PlatformCFDI;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Gestiona el caché y el acceso a los repositorios de base de datos para las solicitudes,
    /// paquetes y documentos de descarga masiva de múltiples empresas.
    /// Mantiene diccionarios compartidos con sincronización asíncrona por clave
    /// para evitar condiciones de carrera en operaciones concurrentes.
    /// </summary>
    public sealed class XmlRepositoryManager
    {
        #region Initialization

        /// <summary>
        /// Elimina todos los repositorios en caché de una empresa: documentos, paquetes y solicitudes,
        /// incluyendo la eliminación física de sus bases de datos.
        /// Se invoca cuando la empresa es removida del sistema y ya no se requiere su historial.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa cuyos repositorios se eliminarán.</param>
        public async Task ClearRepositoriesAsync(string companyGuid)
        {
            // The work runs on the thread pool. Each company database is taken out of its map
            // before DeleteDatabase, so later lookups for this company no longer find it.
            // Documents go first, then packages, then requests. RequestCache and PackageCache are
            // left as they are.
            await Task.Run(() =>
            {
                if (DocumentRepo.ContainsKey(companyGuid))
                {
                    DocumentRepo.TryRemove(companyGuid, out var docs);
                    docs.DeleteDatabase();
                }
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    PackageRepo.TryRemove(companyGuid, out var pkgs);
                    pkgs.DeleteDatabase();
                }
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    RequestRepo.TryRemove(companyGuid, out var reqs);
                    reqs.DeleteDatabase();
                }
            }).ConfigureAwait(false);
        }

        #endregion

        #region Cached Structures

        /// <summary>
        /// Caché en memoria de solicitudes de descarga por empresa.
        /// Diccionario anidado: Guid de la empresa → (Guid de solicitud → objeto <see cref="DownloadRequest"/>).
        /// Se asegura de que las solicitudes se mantengan disponibles en RAM para acceso rápido,
        /// reduciendo la necesidad de consultar la base de datos en cada operación.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>> RequestCache { get; } = new();

        /// <summary>
        /// Caché en memoria de paquetes de descarga por empresa.
        /// Diccionario anidado: Guid de la empresa → (ID del paquete → objeto <see cref="DownloadReqPackage"/>).
        /// Mantiene disponibles en RAM los paquetes descargados o en proceso para acceso inmediato,
        /// evitando consultas repetidas a la base de datos cuando se procesan múltiples documentos.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>> PackageCache { get; } = new();

        #endregion

        #region Database Management

        /// <summary>
        /// Repositorio de bases de datos para almacenar paquetes de descarga de cada empresa.
        /// Cada empresa mapea a su base de datos correspondiente.
        /// </summary>
        public ConcurrentDictionary<string, DownloadReqPackagesDb> PackageRepo { get; } = new();

        /// <summary>
        /// Repositorio de bases de datos para almacenar documentos CFDI de cada empresa.
        /// Cada empresa mapea a su base de datos con los CFDIs descargados asociados a paquetes.
        /// </summary>
        public ConcurrentDictionary<string, DownloadReqDocumentsDb> DocumentRepo { get; } = new();

        /// <summary>
        /// Repositorio de bases de datos para solicitudes de descarga (CFDI y Metadata) de cada empresa.
        /// Cada empresa mapea a su base de datos con las solicitudes enviadas.
        /// </summary>
        public ConcurrentDictionary<string, DownloadReqDb> RequestRepo { get; } = new();

        #endregion

        #region File Locks

        private readonly ConcurrentDictionary<string, SemaphoreSlim> _requestLocks = new();
        private readonly ConcurrentDictionary<string, SemaphoreSlim> _packageLocks = new();
        /// <summary>
        /// Diccionario final de bloqueos para sincronizar acceso a documentos por empresa.
        /// Evita escrituras concurrentes inconsistentes en la BD de documentos.
        /// </summary>
        private readonly ConcurrentDictionary<string, SemaphoreSlim> _documentLocks = new();
        #endregion

        #region Requests Managament

        /// <summary>
        /// Lista de Solicitudes Consolidadas
        /// </summary>
        /// <param name="guids">Identificadores únicos de las empresas.</param>
        /// <returns>Estado de la descarga de cada empresa.</returns>
        public async Task<List<CompanyDownloadRequestStatus>> GetDownloadStatusByCompanyGuid(string[] guids)
        {
            // A null array gives an empty list, and an empty array also ends with an empty list.
            if (guids == null) return new();

            // A ConcurrentBag is used because tasks add results concurrently. The returned order
            // need not match the order of guids.
            var overall = new ConcurrentBag<CompanyDownloadRequestStatus>();
            // The number of companies processed at once is twice the CPU cores, capped at 6. For
            // example, 2 cores give 4 and 8 cores give 6.
            int maxConcurrency = Math.Min(Helpers.GetCpuCores() * 2, 6); //Limita el workload concurrente

            using var semaphore = new SemaphoreSlim(maxConcurrency);

            var tasks = guids.Select(async companyGuid =>
            {
                // Each company waits for a slot here. The slot is released in finally, even if the
                // body throws.
                await semaphore.WaitAsync();
                try
                {
                    var fullRequest = new CompanyDownloadRequestStatus();
                    fullRequest.CompanyGuid = companyGuid;
                    fullRequest.lastRequestOnProcess = "Sin solicitud activa";
                    fullRequest.DownloadGuid = Guid.Empty;
                    if (RequestCache.TryGetValue(companyGuid, out var rawFullList) && rawFullList.Count > 0)
                    {
                        //Obtiene la ultima solcitud enviada antes de obtener las que están en proceso
                        #region Last Request
                        var downloads = rawFullList.Values.ToList().OrderByDescending(x => x.FechaFinal).ToList();
                        // downloads is sorted by FechaFinal descending, so the first item has the
                        // latest end date. The Count > 0 check above guarantees there is a first
                        // item.
                        var lastRequestDate = downloads.First().FechaFinal;

                        // Among requests whose FechaFinal falls on the same calendar day as the
                        // latest one, the most recently submitted gives requestDate.
                        var lastDownloads = downloads.Where(x => x.FechaFinal.Date == lastRequestDate.Date).ToList().OrderByDescending(x => x.FechaSolicitud).ToList();
                        fullRequest.requestDate = lastDownloads.First().FechaSolicitud;
                        #endregion

                        #region Last Request On Progress
                        // Only requests whose FechaFinal falls on the same day as the latest are
                        // candidates for the current request. The time of day is ignored.
                        var otherDownloads = downloads.Where(x => x.FechaFinal.Date == lastRequestDate.Date).OrderByDescending(x => x.FechaFinal).ToList();

                        // The pending search covers all cached requests of the company, not only
                        // the same-day ones. When nothing is pending, lastRequestDate keeps its
                        // default.
                        var requestInProgress = downloads.Where(x => x.EstatusDescarga == $"{EDownloadProgress.Pending}").OrderByDescending(x => x.FechaFinal).FirstOrDefault();

                        if (requestInProgress != null)
                        {
                            fullRequest.lastRequestDate = requestInProgress.FechaFinal;
                        }
                        #endregion

                        #region Current Request
                        if (otherDownloads.Count == 0)
                        {
                            overall.Add(fullRequest);
                            return;
                        }

                        // Candidates are picked by Prioridad in this order: 3 first, then 0, then
                        // 2. Within the chosen group, the latest FechaFinal wins.
                        var highOrMedium = otherDownloads.Where(x => x.Prioridad == 3).ToList();
                        DownloadRequest currentRequestByProgress = new DownloadRequest();

                        if (highOrMedium != null && highOrMedium.Count > 0)
                        {
                            currentRequestByProgress = highOrMedium.OrderByDescending(x => x.FechaFinal).First();
                        }
                        else
                        {
                            var high = otherDownloads.Where(x => x.Prioridad == 0).ToList();

                            if (high != null && high.Count > 0)
                            {
                                currentRequestByProgress = high.OrderByDescending(x => x.FechaFinal).First();
                            }
                            else
                            {
                                var medium = otherDownloads.Where(x => x.Prioridad == 2).ToList();

                                if (medium.Count == 0)
                                {
                                    overall.Add(fullRequest);
                                    return;
                                }

                                currentRequestByProgress = medium.OrderByDescending(x => x.FechaFinal).First();
                            }
                        }

                        fullRequest.DownloadGuid = currentRequestByProgress.DownloadGUID;

                        // Packages are read under the package lock keyed by company and
                        // DownloadGUID. The cache is used only when it holds at least one package
                        // of this download; otherwise the database is read.
                        var packages = await GetAllPackagesByDownloadGuid(companyGuid, currentRequestByProgress.DownloadGUID).ConfigureAwait(false);

                        if (packages.Count > 0)
                        {
                            // The completed count is capped at TotalDocumentos. For example,
                            // packages summing to 120 with TotalDocumentos 100 show "100 de 100".
                            var completedSum = packages.Sum(x => x.DocumentosCompletados);
                            var completedDocs = completedSum > currentRequestByProgress.TotalDocumentos
                                ? currentRequestByProgress.TotalDocumentos
                                : completedSum;

                            string statusSuffix = "";
                            if (!string.IsNullOrEmpty(currentRequestByProgress.Estatus))
                            {
                                // Only the text after the last hyphen is kept, trimmed. For
                                // example, "A - B" becomes " - B", and a status without a hyphen
                                // is appended whole.
                                string status = " - " + (currentRequestByProgress.Estatus.Contains("-")
                                    ? currentRequestByProgress.Estatus.Split('-').Last().Trim()
                                    : currentRequestByProgress.Estatus);
                                statusSuffix = status;
                            }
                            // The result reads "<completed> de <total>" plus the optional suffix.
                            // When there are no packages, the default "Sin solicitud activa" text
                            // is kept.
                            fullRequest.lastRequestOnProcess = $"{completedDocs} de {currentRequestByProgress.TotalDocumentos}{statusSuffix}";
                        }
                        #endregion

                        currentRequestByProgress = null;
                    }
                    // A company with no cached requests still gets an entry, with Guid.Empty and
                    // the default text.
                    overall.Add(fullRequest);

                }
                finally
                {
                    semaphore.Release();
                }
            });

            await Task.WhenAll(tasks).ConfigureAwait(false);
            // Results are copied out of the bag into a new list.
            return [.. overall];
        }

        /// <summary>
        /// Obtiene una solicitud específica del caché o la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="requestId">Identificador único de la solicitud.</param>
        /// <returns>La solicitud encontrada o null si no existe.</returns>
        public async Task<DownloadRequest?> GetRequestById(string companyGuid, int requestId)
        {
            // The key combines company and requestId. Other methods use DownloadGUID or RFC in the
            // same map, so those keys do not serialize against this one.
            var lockKey = $"{companyGuid}_{requestId}";
            var semaphore = _requestLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));

            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Try cache first
                if (RequestCache.TryGetValue(companyGuid, out var cachedRequests))
                {
                    // The cache is keyed by DownloadGUID, so finding by Id scans all cached
                    // requests of the company.
                    var cached = cachedRequests.Values.FirstOrDefault(x => x.Id == requestId);
                    if (cached != null) return cached;
                }

                // Fallback to database
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    // The database is read only when a repository is registered for the company;
                    // otherwise the result is null.
                    return await RequestRepo[companyGuid].FindAsync(x => x.Id == requestId).ConfigureAwait(false);
                }
                return null;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Obtiene una solicitud específica del caché o la base de datos.
        /// </summary>
        /// <param name="rfc">RFC de la solicitud.</param>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <returns>La solicitud encontrada o null si no existe.</returns>
        public async Task<DownloadRequest?> GetRequestByRfc(string rfc, string companyGuid)
        {
            // The key combines company and RFC and is separate from the Id and DownloadGUID keys.
            var lockKey = $"{companyGuid}_{rfc}";
            var semaphore = _requestLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));

            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Try cache first
                if (RequestCache.TryGetValue(companyGuid, out var cachedRequests))
                {
                    // When several cached requests share the RFC, which one is returned is not
                    // defined.
                    var cached = cachedRequests.Values.FirstOrDefault(x => x.Rfc == rfc);
                    if (cached != null) return cached;
                }

                // Fallback to database
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    return await RequestRepo[companyGuid].FindAsync(x => x.Rfc == rfc).ConfigureAwait(false);
                }
                return null;
            }
            finally
            {
                semaphore.Release();
            }

        }

        /// <summary>
        /// Actualiza una solicitud en el caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="request">La solicitud con los datos actualizados.</param>

        public async Task UpdateRequestAsync(string companyGuid, DownloadRequest request)
        {
            // Updates, inserts and deletes of the same DownloadGUID share this lock and run one at
            // a time.
            var lockKey = $"{companyGuid}_{request.DownloadGUID}";
            var semaphore = _requestLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Update cache atómicamente
                RequestCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<Guid, DownloadRequest> { [request.DownloadGUID] = request },
                    (key, existing) =>
                    {
                        // Once the cached copy of this DownloadGUID is marked Finished, later
                        // updates leave the cache unchanged. A finished request therefore never
                        // returns to an earlier status through this method.
                        if (existing.TryGetValue(request.DownloadGUID, out var cached)
                            && cached.EstatusDescarga == $"{EDownloadProgress.Finished}")
                        {
                            return existing;
                        }

                        existing[request.DownloadGUID] = request;
                        return existing;
                    }
                );

                // Update database
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    // Persiste el estado que quedó en caché
                    if (RequestCache.TryGetValue(companyGuid, out var cachedRequests)
                        && cachedRequests.TryGetValue(request.DownloadGUID, out var cachedRequest))
                    {
                        // This writes the copy left in the cache, not the argument. When the
                        // update was refused above, the finished copy is written again, so the
                        // database stays in step with the cache.
                        await Task.Run(() => RequestRepo[companyGuid].Update(cachedRequest)).ConfigureAwait(false);
                    }
                    else
                    {
                        // This branch is reached only if the entry is missing from the cache by
                        // the time it is read after AddOrUpdate.
                        await Task.Run(() => RequestRepo[companyGuid].Update(request)).ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Agrega una nueva solicitud al caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="request">La solicitud a agregar.</param>
        public async Task InsertRequestAsync(string companyGuid, DownloadRequest request)
        {
            var lockKey = $"{companyGuid}_{request.DownloadGUID}";
            var semaphore = _requestLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Insert cache atómicamente — siempre agrega
                RequestCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<Guid, DownloadRequest> { [request.DownloadGUID] = request },
                    (key, existing) =>
                    {
                        // Insert always overwrites the cached entry, including one already marked
                        // Finished, unlike UpdateRequestAsync.
                        existing[request.DownloadGUID] = request;
                        return existing;
                    }
                );

                // Insert database
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    // Without a registered repository, the request lives only in memory.
                    await Task.Run(() => RequestRepo[companyGuid].Save(request)).ConfigureAwait(false);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Elimina una solicitud del caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="request">La solicitud a eliminar.</param>
        public async Task DeleteRequestAsync(string companyGuid, DownloadRequest request)
        {
            var lockKey = $"{companyGuid}_{request.DownloadGUID}";
            var semaphore = _requestLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Delete cache atómicamente
                RequestCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<Guid, DownloadRequest>(),
                    (key, existing) =>
                    {
                        existing.TryRemove(request.DownloadGUID, out _);
                        return existing;
                    }
                );

                // Delete database
                if (RequestRepo.ContainsKey(companyGuid))
                {
                    // The cache entry is removed by DownloadGUID, but the database row is deleted
                    // by request.Id.
                    await Task.Run(() => RequestRepo[companyGuid].Delete(request.Id)).ConfigureAwait(false);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        #endregion

        #region Package Management

        /// <summary>
        /// Obtiene un paquete específico del caché o la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="packageId">Identificador único del paquete.</param>
        /// <returns>El paquete encontrado o null si no existe.</returns>
        public async Task<DownloadReqPackage?> GetPackageById(string companyGuid, int packageId)
        {
            // The package cache is keyed by Id, so the lookup below is direct.
            var lockKey = $"{companyGuid}_{packageId}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));

            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Try cache first
                if (PackageCache.TryGetValue(companyGuid, out var cachedPackages))
                {
                    if (cachedPackages.TryGetValue(packageId, out var cached))
                        return cached;
                }

                // Fallback to database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    return await PackageRepo[companyGuid].FindAsync(x => x.Id == packageId).ConfigureAwait(false);
                }
                return null;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Actualiza un paquete en el caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="package">El paquete con los datos actualizados.</param>
        public async Task UpdatePackageAsync(string companyGuid, DownloadReqPackage package)
        {
            var lockKey = $"{companyGuid}_{package.Id}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Update cache atómicamente
                PackageCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<int, DownloadReqPackage> { [package.Id] = package },
                    (key, existing) =>
                    {
                        // Same rule as for requests. A cached package whose EstatusDescarga is
                        // "Descargado" is not replaced by later updates.
                        if (existing.TryGetValue(package.Id, out var cached)
                            && cached.EstatusDescarga == "Descargado")
                        {
                            return existing;
                        }

                        // Any package not yet marked "Descargado", or missing from the cache, is
                        // replaced or added.
                        existing[package.Id] = package;
                        return existing;
                    }
                );

                // Update database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    // Persiste el estado que quedó en caché
                    if (PackageCache.TryGetValue(companyGuid, out var cachedPackages)
                        && cachedPackages.TryGetValue(package.Id, out var cachedPackage))
                    {
                        // This persists the cached instance, so a package already marked
                        // "Descargado" keeps that state in the database as well.
                        await Task.Run(() => PackageRepo[companyGuid].Update(cachedPackage)).ConfigureAwait(false);
                    }
                    else
                    {
                        await Task.Run(() => PackageRepo[companyGuid].Update(package)).ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Agrega un nuevo paquete al caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="package">El paquete a agregar.</param>
        public async Task InsertPackageAsync(string companyGuid, DownloadReqPackage package)
        {
            var lockKey = $"{companyGuid}_{package.Id}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Insert cache atómicamente
                PackageCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<int, DownloadReqPackage> { [package.Id] = package },
                    (key, existing) =>
                    {
                        // Insert overwrites any cached package with the same Id, regardless of its
                        // status.
                        existing[package.Id] = package;
                        return existing;
                    }
                );


                // Insert database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    // Without a registered repository, the package lives only in memory.
                    await Task.Run(() => PackageRepo[companyGuid].Save(package)).ConfigureAwait(false);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Elimina un paquete del caché y la base de datos atómicamente.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="package">El paquete a eliminar.</param>
        public async Task DeletePackageAsync(string companyGuid, DownloadReqPackage package)
        {
            var lockKey = $"{companyGuid}_{package.Id}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Delete cache atómicamente
                PackageCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<int, DownloadReqPackage>(),
                    (key, existing) =>
                    {
                        // Deleting for a company with no cache entry leaves an empty inner
                        // dictionary behind.
                        existing.TryRemove(package.Id, out _);
                        return existing;
                    }
                );

                // Delete database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    await Task.Run(() => PackageRepo[companyGuid].Delete(package.Id)).ConfigureAwait(false);
                }

            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Obtiene todos los paquetes de una descarga específica del caché o la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="downloadGuid">Identificador único de la descarga.</param>
        /// <returns>Lista de paquetes asociados a la descarga.</returns>
        public async Task<List<DownloadReqPackage>> GetAllPackagesByDownloadGuid(string companyGuid, Guid downloadGuid)
        {

            // This key uses the DownloadGUID, while single-package methods use the package Id. The
            // two kinds of key do not block each other.
            var lockKey = $"{companyGuid}_{downloadGuid}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));

            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // Try cache first
                if (PackageCache.TryGetValue(companyGuid, out var cachedPackages))
                {
                    var cached = cachedPackages.Values
                        .Where(x => x.DownloadGuid == downloadGuid)
                        .ToList();

                    // A partial set in the cache is returned as is. The database is read only when
                    // no package of this download is cached.
                    if (cached.Count > 0)
                        return cached;
                }

                // Fallback to database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    var packages = await PackageRepo[companyGuid]
                        .FindAllAsync(x => x.DownloadGuid == downloadGuid)
                        .ConfigureAwait(false);

                    // The database result is copied into a new list.
                    return [.. packages];
                }

                // A company with neither cache nor repository gets an empty list.
                return [];
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Elimina todos los paquetes de una descarga específica del caché y la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="downloadGuid">Identificador único de la descarga.</param>
        public async Task DeleteAllPackagesByDownloadGuid(string companyGuid, Guid downloadGuid)
        {
            var lockKey = $"{companyGuid}_{downloadGuid}";
            var semaphore = _packageLocks.GetOrAdd(lockKey, _ => new SemaphoreSlim(1, 1));
            await semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // Delete cache atómicamente
                PackageCache.AddOrUpdate(
                    companyGuid,
                    _ => new ConcurrentDictionary<int, DownloadReqPackage>(),
                    (key, existing) =>
                    {
                        // The Ids are collected into a list first, and removal happens afterwards.
                        var keysToRemove = existing.Values
                            .Where(package => package.DownloadGuid == downloadGuid)
                            .Select(x => x.Id)
                            .ToList();

                        foreach (var packageId in keysToRemove)
                        {
                            existing.TryRemove(packageId, out _);
                        }
                        return existing;
                    }
                );

                // Delete database
                if (PackageRepo.ContainsKey(companyGuid))
                {
                    // Database rows are removed by DownloadGUID in one call, independently of
                    // which packages were cached.
                    await Task.Run(() => PackageRepo[companyGuid].DeletePackage(downloadGuid)).ConfigureAwait(false);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        #endregion
        #region Document Management

        /// <summary>
        /// Obtiene todos los documentos de un paquete específico de la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="packageId">Identificador único del paquete.</param>
        /// <returns>Lista de documentos asociados al paquete.</returns>
        public async Task<List<DownloadReqDocument>> GetAllByPackageId(string companyGuid, int packageId)
        {
            // Documents have no cache. They are always read from the company database, or an empty
            // list is returned when none is registered.
            if (DocumentRepo.ContainsKey(companyGuid))
            {
                var docs = await DocumentRepo[companyGuid]
                    .FindAllAsync(x => x.PackageId == packageId)
                    .ConfigureAwait(false);
                return [.. docs];
            }

            return [];
        }

        /// <summary>
        /// Elimina todos los documentos de un paquete específico de la base de datos.
        /// </summary>
        /// <param name="companyGuid">Identificador único de la empresa.</param>
        /// <param name="packageId">Identificador único del paquete.</param>
        public async Task DeleteAllByPackageiId(string companyGuid, int packageId)
        {
            if (DocumentRepo.ContainsKey(companyGuid))
            {
                // The package Id is passed to DeleteByDownloadGuidAsync.
                await DocumentRepo[companyGuid].DeleteByDownloadGuidAsync(packageId).ConfigureAwait(false);
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {

            foreach (var semaphore in _requestLocks.Values)
                semaphore.Dispose();
            foreach (var semaphore in _packageLocks.Values)
                semaphore.Dispose();
        }

        #endregion

    }
}
