/*
 * Declares the asynchronous storage contract for download request entities: bulk and single
 * inserts, lookups, field updates, deletion and a count. Apart from the two methods that take a
 * whole DownloadRequestEntity, every method is scoped by an RFC string and a company Guid. Within
 * that scope, single requests are addressed by a download Guid, or by an integer id in one lookup.
 * Each method takes an optional CancellationToken that defaults to none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface ISolicitudesRepository
    {
        /// <summary>
        /// The RFC and company Guid are passed once beside the whole sequence of entities, so one
        /// call carries a batch for a single RFC and company pair.
        /// </summary>
        Task InsertarRequestsBulkAsync(string rfc, Guid companyGuid,
            IEnumerable<DownloadRequestEntity> requests,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike the bulk insert, this takes no RFC or company Guid parameters and returns an
        /// entity rather than a bare Task.
        /// </summary>
        Task<DownloadRequestEntity> InsertarSolicitudAsync(
            DownloadRequestEntity solicitud,
            CancellationToken cancellationToken = default);

        Task<DownloadRequestEntity> ObtenerSolicitudPorGuidAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default);

        Task<IEnumerable<DownloadRequestEntity>> ObtenerSolicitudesPorEmpresaAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Offers the integer id as a second key beside the download Guid lookup, with the same RFC
        /// and company scope.
        /// </summary>
        Task<DownloadRequestEntity> ObtenerSolicitudPorIdAsync(
            string rfc,
            Guid companyGuid,
            int id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The nullable DateTime result lets an implementation return no date as well as a value.
        /// </summary>
        Task<DateTime?> ObtenerFechaMaximaFinalAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Every field parameter is optional with a null default, so a caller can use named
        /// arguments to pass only the fields it needs, such as estatus: "x".
        /// </summary>
        Task ActualizarCamposSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            string estatusDescarga = null,
            string progress = null,
            int? totalDocumentos = null,
            int? totalRecibidos = null,
            int? totalEmitidos = null,
            string error = null,
            DateTime? fechaError = null,
            string progressRecibidos = null,
            string progressEmitidos = null,
            string estatus = null,
            CancellationToken cancellationToken = default);

        Task ActualizarTotalDocumentosSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            int totalDocumentos,
            CancellationToken cancellationToken = default);

        Task ActualizarTotalEmitidosSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            int TotalEmitidos,
            CancellationToken cancellationToken = default);

        Task ActualizarTotalRecibidosSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            int TotalRecibidos,
            CancellationToken cancellationToken = default);

        Task ActualizarErrorSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            string error,
            DateTime? fechaError,
            CancellationToken cancellationToken = default);

        Task ActualizarEstatusSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            string estatusDescarga,
            CancellationToken cancellationToken = default);

        Task ActualizarProgressEmitidosSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            string estatusDescarga,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Like the single insert, this takes only the entity, with no separate RFC, company or
        /// download Guid parameters.
        /// </summary>
        Task ActualizarDownloadRequestStatusAsync(
           DownloadRequestEntity request,
            CancellationToken cancellationToken = default);
        Task ActualizarProgressRecibidosSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            string estatusDescarga,
            CancellationToken cancellationToken = default);

        Task EliminarSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default);

        Task<int> ContarSolicitudesNoTerminalesAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default);
    }
}
