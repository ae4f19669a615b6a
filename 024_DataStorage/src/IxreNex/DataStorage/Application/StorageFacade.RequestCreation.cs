/*
 * Forwards updates and queries for download requests, packages, download documents and companies
 * to the `_solicitudes`, `_paquetes`, `_downloads` and `_companies` fields. Each method starts a
 * Stopwatch, awaits one repository call and then passes the elapsed milliseconds to LogTrace,
 * keyed by RFC or by company GUID. LogTrace runs only after the awaited call returns, so a call
 * that throws leaves no trace entry. `CrearSolicitudConPaquetesAsync` has logic of its own: it
 * maps the older DownloadRequest model to the newer entity through MigrationMapper, inserts the
 * request and then its packages, and maps the stored rows back to the older types.
 */
using Dapper;
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        /// <summary>
        /// Sets the document total of the request found by rfc, companyGuid and downloadGuid. Any
        /// exception from the repository reaches the caller before LogTrace runs.
        /// </summary>
        public async Task ActualizarTotalDocumentosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int totalDocumentos, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _solicitudes.ActualizarTotalDocumentosSolicitudAsync(rfc, companyGuid, downloadGuid, totalDocumentos, cancellationToken);
            LogTrace("ActualizarTotalDocumentosSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// This is the same timed pass-through as above, but it writes the issued-documents count
        /// of the request.
        /// </summary>
        public async Task ActualizarTotalEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalEmitidos, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _solicitudes.ActualizarTotalEmitidosSolicitudAsync(rfc, companyGuid, downloadGuid, TotalEmitidos, cancellationToken);
            LogTrace("ActualizarTotalEmitidosSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// This is the same timed pass-through, but it writes the received-documents count of the
        /// request.
        /// </summary>
        public async Task ActualizarTotalRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalRecibidos, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _solicitudes.ActualizarTotalRecibidosSolicitudAsync(rfc, companyGuid, downloadGuid, TotalRecibidos, cancellationToken);
            LogTrace("ActualizarTotalRecibidosSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// The package is found by its integer packageId, not by a GUID. ultimoIntento is passed on
        /// as given, with no conversion to UTC, unlike the DateTime.UtcNow stamps set on new
        /// packages below.
        /// </summary>
        public async Task ActualizarUltimoIntentoPaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime ultimoIntento, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarUltimoIntentoPaqueteAsync(rfc, companyGuid, packageId, ultimoIntento, cancellationToken);
            LogTrace("ActualizarUltimoIntentoPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// The download document is found by its integer Id within the rfc and company.
        /// </summary>
        public async Task ActualizarUrlDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string urlDescarga, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _downloads.ActualizarUrlDescargaDocumentoAsync(rfc, companyGuid, Id, urlDescarga, cancellationToken);
            LogTrace("ActualizarUrlDescargaDocumentoAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// This is a timed pass-through that stores the package's usarScrapp flag.
        /// </summary>
        public async Task ActualizarUsarScrappPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarUsarScrappPaqueteAsync(rfc, companyGuid, packageId, usarScrapp, cancellationToken);
            LogTrace("ActualizarUsarScrappPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// There is no RFC here, so the company GUID string is used as the trace key.
        /// </summary>
        public async Task ActualizarVotoFielAsync(Guid companyGuid, string votoFiel, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ActualizarVotoFielAsync(companyGuid, votoFiel, cancellationToken);
            LogTrace("ActualizarVotoFielAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// The repository's count is returned unchanged, and the repository decides which statuses
        /// count as non-terminal.
        /// </summary>
        public async Task<int> ContarSolicitudesNoTerminalesAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            var result = await _solicitudes.ContarSolicitudesNoTerminalesAsync(rfc, companyGuid, cancellationToken);
            LogTrace("ContarSolicitudesNoTerminalesAsync", rfc, sw.ElapsedMilliseconds);
            return result;
        }

        /// <summary>
        /// Creates one request row, then one package row for each side it includes (issued,
        /// received). Returns the three rows mapped back to the older model types. A package slot
        /// is null when that side wasn't requested; a package insert that throws deletes the
        /// request (its packages go with it) and the exception reaches the caller.
        /// </summary>
        public async Task<(DownloadRequest? Request, DownloadReqPackage? IssuedPackage, DownloadReqPackage? ReceivedPackage)> CrearSolicitudConPaquetesAsync(DownloadRequest request, CancellationToken cancellationToken = default)
        {
            // The stopwatch starts before validation. A validation exception below skips LogTrace,
            // so only a successful creation is traced.
            var sw = Stopwatch.StartNew();
            if (request == null) throw new ArgumentNullException(nameof(request));
            // An RFC that is null or empty is rejected here. The same RFC is later passed to every
            // package insert and to the cleanup delete.
            if (string.IsNullOrEmpty(request.Rfc)) throw new ArgumentException("RFC no puede estar vacío", nameof(request.Rfc));

            var newSolicitud = MigrationMapper.ToNewModel(request);
            // A null result from the mapper is turned into an exception, so the later steps can
            // assume a mapped entity.
            if (newSolicitud == null) throw new InvalidOperationException("Error al mapear la solicitud");

            // The check reads the mapped entity's flags, not the incoming request. A request that
            // asks for neither side stops here before anything is written.
            if (!newSolicitud.IncluyeEmitidos && !newSolicitud.IncluyeRecibidos)
                throw new System.ArgumentException("La solicitud debe incluir al menos un paquete");

            // A missing download GUID is generated here, before any insert, so the request row and
            // both package rows share one value.
            if (newSolicitud.DownloadGUID == Guid.Empty) newSolicitud.DownloadGUID = Guid.NewGuid();
            // If the caller leaves the request's string status empty, it becomes "INICIO". The
            // document total is then forced to 0 whatever the caller sent.
            if (string.IsNullOrEmpty(newSolicitud.EstatusDescarga)) newSolicitud.EstatusDescarga = "INICIO";
            newSolicitud.TotalDocumentos = 0;

            DownloadRequestEntity? solicitudCreada = null;
            PackageEntity? paqueteEmitidos = null;
            PackageEntity? paqueteRecibidos = null;
            // The company GUID comes from the original request, not from the mapped entity, and it
            // is used for both packages and for the cleanup delete.
            Guid companyGuid = request.GuidCompany;

            // The request is inserted before any package so that both packages can carry its
            // DownloadGUID. Only a failed package insert deletes it again.
            solicitudCreada = await _solicitudes.InsertarSolicitudAsync(newSolicitud, cancellationToken);

            if (newSolicitud.IncluyeEmitidos)
            {
                try
                {
                    // The issued package starts with zero totals and the integer value of
                    // EDownloadProgress.INICIO, while the request itself stores its status as a
                    // string. It copies the request's priority.
                    var paqueteEmitidosParaInsertar = new PackageEntity
                    {
                        DownloadGuid = newSolicitud.DownloadGUID,
                        GuidCompany = companyGuid,
                        EsEmitidos = true,
                        EsRecibidos = false,
                        EstatusDescarga = (int)IxreNex.Models.EDownloadProgress.INICIO,
                        TotalDocumentos = 0,
                        DocumentosCompletados = 0,
                        Prioridad = newSolicitud.Prioridad,
                        FechaSolicitud = DateTime.UtcNow,
                        UltimoIntento = DateTime.UtcNow
                    };
                    // An exception here is written to the console, the request row is deleted and
                    // the exception is rethrown, so no request stays stored without this package.
                    paqueteEmitidos = await _paquetes.InsertarPaqueteAsync(request.Rfc, companyGuid, paqueteEmitidosParaInsertar, cancellationToken);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error al insertar paquete de emitidos: " + ex.Message);
                    // The cleanup uses CancellationToken.None, so it still runs when the caller's
                    // token was what made the insert fail.
                    await _solicitudes.EliminarSolicitudAsync(request.Rfc, companyGuid, newSolicitud.DownloadGUID, CancellationToken.None);
                    // A bare throw keeps the original exception and stack trace for the caller.
                    throw;
                }
            }

            // This block runs after the issued block and does not depend on it. When both sides
            // are included, a received-package failure comes after the issued package is already
            // stored.
            if (newSolicitud.IncluyeRecibidos)
            {
                try
                {
                    var paqueteRecibidosParaInsertar = new PackageEntity
                    {
                        DownloadGuid = newSolicitud.DownloadGUID,
                        GuidCompany = companyGuid,
                        EsEmitidos = false,
                        EsRecibidos = true,
                        EstatusDescarga = (int)IxreNex.Models.EDownloadProgress.INICIO,
                        TotalDocumentos = 0,
                        DocumentosCompletados = 0,
                        Prioridad = newSolicitud.Prioridad,
                        FechaSolicitud = DateTime.UtcNow,
                        UltimoIntento = DateTime.UtcNow
                    };
                    // Same handling as the issued package: a failure deletes the request, and the
                    // issued package already inserted goes with it.
                    paqueteRecibidos = await _paquetes.InsertarPaqueteAsync(request.Rfc, companyGuid, paqueteRecibidosParaInsertar, cancellationToken);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error al insertar paquete de recibidos: " + ex.Message);
                    // As in the issued branch, the cleanup ignores the caller's token so the
                    // request is still removed after a cancellation.
                    await _solicitudes.EliminarSolicitudAsync(request.Rfc, companyGuid, newSolicitud.DownloadGUID, CancellationToken.None);
                    throw;
                }
            }

            // The method maps the entity returned by the insert, not newSolicitud, so the result
            // reflects whatever the repository sent back.
            DownloadRequest? solicitudAntigua = MigrationMapper.ToOldModel(solicitudCreada);
            // A side that was not requested leaves its package variable null, and that slot of the
            // returned tuple stays null.
            DownloadReqPackage? paqueteEmitidosAntiguo = paqueteEmitidos != null ? MigrationMapper.ToOldModel(paqueteEmitidos) : null;
            DownloadReqPackage? paqueteRecibidosAntiguo = paqueteRecibidos != null ? MigrationMapper.ToOldModel(paqueteRecibidos) : null;

            // This point is reached only when every requested insert succeeded, because each
            // failure rethrows above.
            LogTrace("CrearSolicitudConPaquetesAsync", request.Rfc, sw.ElapsedMilliseconds);
            return (solicitudAntigua, paqueteEmitidosAntiguo, paqueteRecibidosAntiguo);
        }

        /// <summary>
        /// The company pending count is changed by company GUID alone, and that GUID is also the
        /// trace key.
        /// </summary>
        public async Task DecrementarPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.DecrementarPendientesEmpresaAsync(companyGuid, cancellationToken);
            LogTrace("DecrementarPendientesEmpresaAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }
    }
}
