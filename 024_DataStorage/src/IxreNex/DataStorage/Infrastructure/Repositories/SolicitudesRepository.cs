using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.Models;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Repositorio de solicitudes de descarga (tabla DownloadRequest de la base de cada empresa)
    /// </summary>
    public class SolicitudesRepository : ISolicitudesRepository
    {
        private readonly SqliteDbFactory _dbFactory;

        /// <summary>
        /// {0} is filled by string.Format: with "OR IGNORE" in the bulk insert and with "" in the
        /// single insert. With OR IGNORE, SQLite skips a row that breaks a uniqueness constraint
        /// instead of failing. Without it, a duplicate throws. Because the text goes through
        /// string.Format, it must not contain any other braces.
        /// </summary>
        private const string SqlInsertar = @"
            INSERT {0} INTO DownloadRequest (
                DownloadGUID, GuidCompany, Rfc, DSLID, FechaSolicitud, FechaInicial, FechaFinal,
                EstatusDescarga, Progress, Estatus, SoloElementosCancelados,
                TotalDocumentos, TotalRecibidos, TotalEmitidos, Error, FechaError,
                IncluyeRecibidos, IncluyeEmitidos, ProgressRecibidos, ProgressEmitidos,
                ReintentarDespuesde, Directorio, Prioridad
            ) VALUES (
                @DownloadGUID, @GuidCompany, @Rfc, @DSLID, @FechaSolicitud, @FechaInicial, @FechaFinal,
                @EstatusDescarga, @Progress, @Estatus, @SoloElementosCancelados,
                @TotalDocumentos, @TotalRecibidos, @TotalEmitidos, @Error, @FechaError,
                @IncluyeRecibidos, @IncluyeEmitidos, @ProgressRecibidos, @ProgressEmitidos,
                @ReintentarDespuesde, @Directorio, @Prioridad
            )";

        /// <summary>
        /// Estatus de una solicitud que aún no termina (INICIO, METADATA, CFDI), por nombre y por
        /// número, como los guardan los llamadores.
        /// </summary>
        private static readonly string[] EstatusNoTerminales = new[] { EDownloadProgress.INICIO, EDownloadProgress.METADATA, EDownloadProgress.CFDI }
            .SelectMany(e => new[] { e.ToString(), ((int)e).ToString() })
            .ToArray();

        public SolicitudesRepository(SqliteDbFactory dbFactory)
        {
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// FechaSolicitud set to DateTime.MinValue becomes the local time of the call, and
        /// ReintentarDespuesde set to DateTime.MinValue becomes NULL.
        /// ActualizarDownloadRequestStatusAsync also uses these parameters, so the same conversions
        /// apply on update. That means a MinValue retry date clears the column there.
        /// </summary>
        private static object ToParams(DownloadRequestEntity s, Guid companyGuid) => new
        {
            DownloadGUID = SQLiteHelper.ToSqlString(s.DownloadGUID),
            GuidCompany = SQLiteHelper.ToSqlString(companyGuid),
            s.Rfc,
            DSLID = SQLiteHelper.ToSqlString(s.DSLID),
            FechaSolicitud = SQLiteHelper.ToSqlString(s.FechaSolicitud == DateTime.MinValue ? DateTime.Now : s.FechaSolicitud),
            FechaInicial = SQLiteHelper.ToSqlString(s.FechaInicial),
            FechaFinal = SQLiteHelper.ToSqlString(s.FechaFinal),
            s.EstatusDescarga,
            s.Progress,
            s.Estatus,
            SoloElementosCancelados = SQLiteHelper.ToSqlInt(s.SoloElementosCancelados),
            s.TotalDocumentos,
            s.TotalRecibidos,
            s.TotalEmitidos,
            s.Error,
            FechaError = SQLiteHelper.ToSqlString(s.FechaError),
            IncluyeRecibidos = SQLiteHelper.ToSqlInt(s.IncluyeRecibidos),
            IncluyeEmitidos = SQLiteHelper.ToSqlInt(s.IncluyeEmitidos),
            s.ProgressRecibidos,
            s.ProgressEmitidos,
            ReintentarDespuesde = s.ReintentarDespuesde == DateTime.MinValue ? null : SQLiteHelper.ToSqlString(s.ReintentarDespuesde),
            s.Directorio,
            s.Prioridad
        };

        /// <summary>
        /// Returns the number of rows affected. Zero means nothing matched.
        /// </summary>
        private Task<int> EjecutarAsync(string rfc, Guid companyGuid, string sql, object parametros, CancellationToken cancellationToken)
            => _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteAsync(new CommandDefinition(sql, parametros, cancellationToken: cancellationToken)),
                cancellationToken);

        private Task<IEnumerable<DownloadRequestEntity>> ConsultarAsync(string rfc, Guid companyGuid, string sql, object parametros, CancellationToken cancellationToken)
            => _dbFactory.QueryWithCompanyAsync(rfc, companyGuid,
                conn => conn.QueryAsync<DownloadRequestEntity>(new CommandDefinition(sql, parametros, cancellationToken: cancellationToken)),
                cancellationToken);

        /// <summary>
        /// Inserta en una transacción; una solicitud cuyo DownloadGUID ya existe se omite.
        /// </summary>
        public async Task InsertarRequestsBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadRequestEntity> requests, CancellationToken cancellationToken = default)
        {
            // Null elements are dropped. An empty list returns without opening the database.
            if (requests == null) throw new ArgumentNullException(nameof(requests));
            var lista = requests.Where(r => r != null).ToList();
            if (lista.Count == 0) return;

            // All rows are inserted in one transaction. A failure before Commit rolls back the
            // whole batch, while skipped duplicates do not count as failures. Ids are not read
            // back into the entities.
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                using var transaction = conn.BeginTransaction();
                await conn.ExecuteAsync(new CommandDefinition(string.Format(SqlInsertar, "OR IGNORE"),
                    lista.Select(r => ToParams(r, companyGuid)).ToList(), transaction, cancellationToken: cancellationToken));
                transaction.Commit();
            }, cancellationToken);
        }

        /// <summary>
        /// Inserta la solicitud en la base de su empresa (Rfc y GuidCompany de la propia solicitud)
        /// y la devuelve con el Id asignado.
        /// </summary>
        public async Task<DownloadRequestEntity> InsertarSolicitudAsync(DownloadRequestEntity solicitud, CancellationToken cancellationToken = default)
        {
            // Both Guids are required because GuidCompany selects the company database and
            // DownloadGUID is the key that the later updates and deletes match on. Rfc is not
            // checked here.
            if (solicitud == null) throw new ArgumentNullException(nameof(solicitud));
            if (solicitud.GuidCompany == Guid.Empty) throw new ArgumentException("GuidCompany es requerido", nameof(solicitud.GuidCompany));
            if (solicitud.DownloadGUID == Guid.Empty) throw new ArgumentException("DownloadGUID es requerido", nameof(solicitud.DownloadGUID));

            solicitud.Id = await _dbFactory.ExecuteWithCompanyAsync(solicitud.Rfc, solicitud.GuidCompany, async conn =>
            {
                // Without OR IGNORE, a DownloadGUID that already exists raises an error instead of
                // being skipped silently.
                await conn.ExecuteAsync(new CommandDefinition(string.Format(SqlInsertar, ""),
                    ToParams(solicitud, solicitud.GuidCompany), cancellationToken: cancellationToken));
                // The Id is read on the same connection, right after the insert.
                return (int)conn.LastInsertRowId;
            }, cancellationToken);

            return solicitud;
        }

        /// <summary>
        /// Returns null when there is no match. The Guid is converted with ToSqlString to match how
        /// it was stored.
        /// </summary>
        public async Task<DownloadRequestEntity> ObtenerSolicitudPorGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
            => (await ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadRequest WHERE DownloadGUID = @DownloadGuid",
                new { DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// Newest first. Id breaks ties between requests with the same FechaSolicitud.
        /// </summary>
        public Task<IEnumerable<DownloadRequestEntity>> ObtenerSolicitudesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
            => ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadRequest ORDER BY FechaSolicitud DESC, Id DESC", null, cancellationToken);

        public async Task<DownloadRequestEntity> ObtenerSolicitudPorIdAsync(string rfc, Guid companyGuid, int id, CancellationToken cancellationToken = default)
            => (await ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadRequest WHERE Id = @Id",
                new { Id = id }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// Fecha final más reciente de las solicitudes de la empresa; null si no tiene ninguna.
        /// </summary>
        public async Task<DateTime?> ObtenerFechaMaximaFinalAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            // MAX compares the stored values in SQLite's ordering. For text that is chronological
            // only when the stored format sorts like the date itself. An empty table yields NULL.
            var maxima = await _dbFactory.QueryWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteScalarAsync<string>(new CommandDefinition(
                    "SELECT MAX(FechaFinal) FROM DownloadRequest", cancellationToken: cancellationToken)),
                cancellationToken);

            // Parsing uses InvariantCulture so the result does not depend on the machine's
            // culture. A NULL or unparseable value gives null rather than an exception.
            return DateTime.TryParse(maxima, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var fecha) ? fecha : (DateTime?)null;
        }

        /// <summary>
        /// Cada valor null deja su columna como está.
        /// </summary>
        public Task ActualizarCamposSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatusDescarga = null, string progress = null, int? totalDocumentos = null, int? totalRecibidos = null, int? totalEmitidos = null, string error = null, DateTime? fechaError = null, string progressRecibidos = null, string progressEmitidos = null, string estatus = null, CancellationToken cancellationToken = default)
            => EjecutarAsync(rfc, companyGuid, @"
                UPDATE DownloadRequest SET
                    EstatusDescarga = COALESCE(@EstatusDescarga, EstatusDescarga),
                    Progress = COALESCE(@Progress, Progress),
                    TotalDocumentos = COALESCE(@TotalDocumentos, TotalDocumentos),
                    TotalRecibidos = COALESCE(@TotalRecibidos, TotalRecibidos),
                    TotalEmitidos = COALESCE(@TotalEmitidos, TotalEmitidos),
                    Error = COALESCE(@Error, Error),
                    FechaError = COALESCE(@FechaError, FechaError),
                    ProgressRecibidos = COALESCE(@ProgressRecibidos, ProgressRecibidos),
                    ProgressEmitidos = COALESCE(@ProgressEmitidos, ProgressEmitidos),
                    Estatus = COALESCE(@Estatus, Estatus)
                WHERE DownloadGUID = @DownloadGuid",
                new
                {
                    EstatusDescarga = estatusDescarga,
                    Progress = progress,
                    TotalDocumentos = totalDocumentos,
                    TotalRecibidos = totalRecibidos,
                    TotalEmitidos = totalEmitidos,
                    Error = error,
                    FechaError = SQLiteHelper.ToSqlString(fechaError),
                    ProgressRecibidos = progressRecibidos,
                    ProgressEmitidos = progressEmitidos,
                    Estatus = estatus,
                    DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid)
                }, cancellationToken);

        /// <summary>
        /// The column name is spliced into the SQL text. Only the fixed column names used by this
        /// class should reach it. A DownloadGUID that is not found updates zero rows without error.
        /// </summary>
        private Task ActualizarColumnaAsync(string rfc, Guid companyGuid, Guid downloadGuid, string columna, object valor, CancellationToken cancellationToken)
            => EjecutarAsync(rfc, companyGuid, $"UPDATE DownloadRequest SET {columna} = @Valor WHERE DownloadGUID = @DownloadGuid",
                new { Valor = valor, DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken);

        public Task ActualizarTotalDocumentosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int totalDocumentos, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "TotalDocumentos", totalDocumentos, cancellationToken);

        public Task ActualizarTotalEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalEmitidos, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "TotalEmitidos", TotalEmitidos, cancellationToken);

        public Task ActualizarTotalRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalRecibidos, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "TotalRecibidos", TotalRecibidos, cancellationToken);

        /// <summary>
        /// Unlike ActualizarCamposSolicitudAsync, both columns are overwritten unconditionally, so
        /// a null error is written as NULL.
        /// </summary>
        public Task ActualizarErrorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string error, DateTime? fechaError, CancellationToken cancellationToken = default)
            => EjecutarAsync(rfc, companyGuid, "UPDATE DownloadRequest SET Error = @Error, FechaError = @FechaError WHERE DownloadGUID = @DownloadGuid",
                new { Error = error, FechaError = SQLiteHelper.ToSqlString(fechaError), DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken);

        public Task ActualizarEstatusSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatusDescarga, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "EstatusDescarga", estatusDescarga, cancellationToken);

        public Task ActualizarProgressEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatusDescarga, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "ProgressEmitidos", estatusDescarga, cancellationToken);

        public Task ActualizarProgressRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatusDescarga, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, downloadGuid, "ProgressRecibidos", estatusDescarga, cancellationToken);

        /// <summary>
        /// Escribe estatus, avances, totales y error de la solicitud; la localiza por su Rfc,
        /// GuidCompany y DownloadGUID.
        /// </summary>
        public Task ActualizarDownloadRequestStatusAsync(DownloadRequestEntity request, CancellationToken cancellationToken = default)
        {
            // The entity's own Rfc and GuidCompany choose the database, and its DownloadGUID
            // chooses the row. Every listed column is overwritten, including those left at their
            // defaults.
            if (request == null) throw new ArgumentNullException(nameof(request));

            return EjecutarAsync(request.Rfc, request.GuidCompany, @"
                UPDATE DownloadRequest SET
                    EstatusDescarga = @EstatusDescarga,
                    Progress = @Progress,
                    ProgressRecibidos = @ProgressRecibidos,
                    ProgressEmitidos = @ProgressEmitidos,
                    Estatus = @Estatus,
                    TotalDocumentos = @TotalDocumentos,
                    TotalRecibidos = @TotalRecibidos,
                    TotalEmitidos = @TotalEmitidos,
                    Error = @Error,
                    FechaError = @FechaError,
                    ReintentarDespuesde = @ReintentarDespuesde
                WHERE DownloadGUID = @DownloadGUID",
                ToParams(request, request.GuidCompany), cancellationToken);
        }

        /// <summary>
        /// Con las llaves foráneas activas, borrar la solicitud borra también sus paquetes y
        /// documentos de DownloadReqPackage y DownloadReqDocument.
        /// </summary>
        public Task EliminarSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
            => EjecutarAsync(rfc, companyGuid, "DELETE FROM DownloadRequest WHERE DownloadGUID = @DownloadGuid",
                new { DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken);

        /// <summary>
        /// Solicitudes que no han terminado: sin estatus o en INICIO, METADATA o CFDI.
        /// </summary>
        public Task<int> ContarSolicitudesNoTerminalesAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
            => _dbFactory.QueryWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteScalarAsync<int>(new CommandDefinition(@"
                    SELECT COUNT(1) FROM DownloadRequest
                    WHERE EstatusDescarga IS NULL OR EstatusDescarga IN @NoTerminales",
                    new { NoTerminales = EstatusNoTerminales }, cancellationToken: cancellationToken)),
                cancellationToken);
    }
}
