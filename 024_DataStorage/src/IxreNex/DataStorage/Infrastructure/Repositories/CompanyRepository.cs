using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Repositorio del catálogo de empresas (tabla CompaniesData de Master.db)
    /// </summary>
    public class CompanyRepository : ICompanyRepository
    {
        /// <summary>
        /// Each public method opens its own Master connection through this factory and disposes it
        /// before returning.
        /// </summary>
        private readonly SqliteDbFactory _dbFactory;

        /// <summary>
        /// Guarda una empresa nueva o, si su CompanyGuid ya existe, actualiza sus datos de catálogo;
        /// no toca contadores, voto, esquema ni checkpoint.
        /// </summary>
        private const string SqlGuardar = @"
            INSERT INTO CompaniesData (
                CompanyGuid, RFC, Nombre, Alias, EsDescargaAutomatica, IncluyeEmitidos, IncluyeRecibidos,
                RutaDescargados, DSLID, EsActiva, EsFavorita, TieneFIEL, FechaCreacion,
                UltimoMensajeEstatus, FechaUltimaDescarga, TienePendientes, UltimoDownloadGuid,
                FechaUltimoEstatusFiel, UltimoEstatusFiel, AddSchemaVersion, SchemaUpdateAttempts
            ) VALUES (
                @CompanyGuid, @RFC, @Nombre, @Alias, @EsDescargaAutomatica, @IncluyeEmitidos, @IncluyeRecibidos,
                @RutaDescargados, @DSLID, @EsActiva, @EsFavorita, @TieneFIEL, @FechaCreacion,
                @UltimoMensajeEstatus, @FechaUltimaDescarga, @TienePendientes, @UltimoDownloadGuid,
                @FechaUltimoEstatusFiel, @UltimoEstatusFiel, @AddSchemaVersion, @SchemaUpdateAttempts
            )
            ON CONFLICT(CompanyGuid) DO UPDATE SET
                RFC = excluded.RFC,
                Nombre = excluded.Nombre,
                Alias = excluded.Alias,
                EsDescargaAutomatica = excluded.EsDescargaAutomatica,
                IncluyeEmitidos = excluded.IncluyeEmitidos,
                IncluyeRecibidos = excluded.IncluyeRecibidos,
                RutaDescargados = excluded.RutaDescargados,
                DSLID = excluded.DSLID,
                EsActiva = excluded.EsActiva,
                EsFavorita = excluded.EsFavorita,
                TieneFIEL = excluded.TieneFIEL";

        public CompanyRepository(SqliteDbFactory dbFactory)
        {
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// Guids, bools and dates go through SQLiteHelper so they match the stored form. Every
        /// WHERE CompanyGuid in this class converts the Guid the same way, so a change here must be
        /// made in all of them. The same object feeds both the upsert and ActualizarAsync.
        /// </summary>
        private static object ToParams(CompanyEntity e) => new
        {
            CompanyGuid = SQLiteHelper.ToSqlString(e.CompanyGuid),
            e.RFC,
            e.Nombre,
            e.Alias,
            EsDescargaAutomatica = SQLiteHelper.ToSqlInt(e.EsDescargaAutomatica),
            IncluyeEmitidos = SQLiteHelper.ToSqlInt(e.IncluyeEmitidos),
            IncluyeRecibidos = SQLiteHelper.ToSqlInt(e.IncluyeRecibidos),
            e.RutaDescargados,
            DSLID = SQLiteHelper.ToSqlString(e.DSLID),
            EsActiva = SQLiteHelper.ToSqlInt(e.EsActiva),
            EsFavorita = SQLiteHelper.ToSqlInt(e.EsFavorita),
            TieneFIEL = SQLiteHelper.ToSqlInt(e.TieneFIEL),
            // Una empresa sin fecha de alta toma la del momento en que se guarda.
            FechaCreacion = SQLiteHelper.ToSqlString(e.FechaCreacion == DateTime.MinValue ? DateTime.Now : e.FechaCreacion),
            e.UltimoMensajeEstatus,
            FechaUltimaDescarga = SQLiteHelper.ToSqlString(e.FechaUltimaDescarga),
            e.TienePendientes,
            UltimoDownloadGuid = SQLiteHelper.ToSqlString(e.UltimoDownloadGuid),
            FechaUltimoEstatusFiel = SQLiteHelper.ToSqlString(e.FechaUltimoEstatusFiel),
            e.UltimoEstatusFiel,
            e.AddSchemaVersion,
            e.SchemaUpdateAttempts
        };

        /// <summary>
        /// Checks run before any connection is opened: the entity is non-null, CompanyGuid is not
        /// Guid.Empty, and RFC is not blank. A company without an RFC could not be matched to its
        /// company database, whose path is built from the RFC.
        /// </summary>
        private static void Validar(CompanyEntity empresa)
        {
            if (empresa == null) throw new ArgumentNullException(nameof(empresa));
            if (empresa.CompanyGuid == Guid.Empty) throw new ArgumentException("CompanyGuid es requerido", nameof(empresa.CompanyGuid));
            if (string.IsNullOrWhiteSpace(empresa.RFC)) throw new ArgumentException("RFC es requerido", nameof(empresa.RFC));
        }

        /// <summary>
        /// Returns the number of affected rows. An unknown CompanyGuid gives 0 and no error, and
        /// the methods here discard the count.
        /// </summary>
        private async Task<int> EjecutarAsync(string sql, object parametros, CancellationToken cancellationToken)
        {
            using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
            return await connection.ExecuteAsync(new CommandDefinition(sql, parametros, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// Dapper buffers QueryAsync results by default, so the rows are read in full before the
        /// connection is disposed.
        /// </summary>
        private async Task<IEnumerable<CompanyEntity>> ConsultarAsync(string sql, object parametros, CancellationToken cancellationToken)
        {
            using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
            return await connection.QueryAsync<CompanyEntity>(new CommandDefinition(sql, parametros, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// Upsert. For an existing CompanyGuid, FechaCreacion, pending count, status fields and
        /// schema fields keep their stored values.
        /// </summary>
        public async Task InsertarAsync(CompanyEntity empresa, CancellationToken cancellationToken = default)
        {
            Validar(empresa);
            await EjecutarAsync(SqlGuardar, ToParams(empresa), cancellationToken);
        }

        /// <summary>
        /// Every entity is validated before the connection opens, so one invalid entity throws
        /// before anything is written. An empty list returns without opening a connection.
        /// </summary>
        public async Task InsertarEnBatchesAsync(IEnumerable<CompanyEntity> empresas, CancellationToken cancellationToken = default)
        {
            if (empresas == null) throw new ArgumentNullException(nameof(empresas));
            var lista = empresas.ToList();
            lista.ForEach(Validar);
            if (lista.Count == 0) return;

            using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
            // If any row fails, disposal without Commit rolls back the rows written before it.
            using var transaction = connection.BeginTransaction();
            // Una sola transacción: se guardan todas o ninguna.
            await connection.ExecuteAsync(new CommandDefinition(SqlGuardar, lista.Select(ToParams).ToList(), transaction, cancellationToken: cancellationToken));
            // Reached only after Dapper has run the statement once for every element of the list.
            transaction.Commit();
        }

        /// <summary>
        /// Actualiza los datos de catálogo y de estatus de la empresa. Pendientes, voto FIEL,
        /// esquema y checkpoint de migración tienen sus propios métodos y aquí no cambian.
        /// </summary>
        public async Task ActualizarAsync(CompanyEntity empresa, CancellationToken cancellationToken = default)
        {
            Validar(empresa);

            const string sql = @"
                UPDATE CompaniesData SET
                    RFC = @RFC,
                    Nombre = @Nombre,
                    Alias = @Alias,
                    EsDescargaAutomatica = @EsDescargaAutomatica,
                    IncluyeEmitidos = @IncluyeEmitidos,
                    IncluyeRecibidos = @IncluyeRecibidos,
                    RutaDescargados = @RutaDescargados,
                    DSLID = @DSLID,
                    EsActiva = @EsActiva,
                    EsFavorita = @EsFavorita,
                    TieneFIEL = @TieneFIEL,
                    UltimoMensajeEstatus = @UltimoMensajeEstatus,
                    FechaUltimaDescarga = @FechaUltimaDescarga,
                    UltimoDownloadGuid = @UltimoDownloadGuid,
                    FechaUltimoEstatusFiel = @FechaUltimoEstatusFiel,
                    UltimoEstatusFiel = @UltimoEstatusFiel
                WHERE CompanyGuid = @CompanyGuid";

            // FechaCreacion, TienePendientes and the schema values are in the parameter object but
            // not in this SQL, so they are not written.
            await EjecutarAsync(sql, ToParams(empresa), cancellationToken);
        }

        /// <summary>
        /// Single-column setter. A missing CompanyGuid changes nothing and raises no error.
        /// </summary>
        public Task ActualizarEsActivaAsync(Guid companyGuid, bool esActiva, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET EsActiva = @Valor WHERE CompanyGuid = @CompanyGuid",
                new { Valor = SQLiteHelper.ToSqlInt(esActiva), CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        public Task ActualizarTieneFIELAsync(Guid companyGuid, bool tieneFIEL, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET TieneFIEL = @Valor WHERE CompanyGuid = @CompanyGuid",
                new { Valor = SQLiteHelper.ToSqlInt(tieneFIEL), CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// The status and its date are always written together, so the date shows when the status
        /// was stored.
        /// </summary>
        private const string SqlEstatusFiel = @"
            UPDATE CompaniesData
            SET UltimoEstatusFiel = @EstatusHtml, FechaUltimoEstatusFiel = @Fecha
            WHERE CompanyGuid = @CompanyGuid";

        /// <summary>
        /// The date is local time taken at the call. A null estatusHtml stores NULL.
        /// </summary>
        public Task ActualizarEstatusFielAsync(Guid companyGuid, string? estatusHtml, CancellationToken cancellationToken = default)
            => EjecutarAsync(SqlEstatusFiel,
                new { EstatusHtml = estatusHtml, Fecha = SQLiteHelper.ToSqlString(DateTime.Now), CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// A null or empty list returns before a connection is opened. Every row gets the same
        /// timestamp, taken once, and all rows commit together or none do.
        /// </summary>
        public async Task ActualizarEstatusFielBulkAsync(List<(Guid CompanyGuid, string? EstatusHtml)> actualizaciones, CancellationToken cancellationToken = default)
        {
            if (actualizaciones == null || actualizaciones.Count == 0) return;

            var fecha = SQLiteHelper.ToSqlString(DateTime.Now);
            using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
            using var transaction = connection.BeginTransaction();
            await connection.ExecuteAsync(new CommandDefinition(SqlEstatusFiel,
                actualizaciones.Select(a => new { a.EstatusHtml, Fecha = fecha, CompanyGuid = SQLiteHelper.ToSqlString(a.CompanyGuid) }).ToList(),
                transaction, cancellationToken: cancellationToken));
            transaction.Commit();
        }

        /// <summary>
        /// Suma una descarga pendiente y deja la descarga y su fecha de solicitud como las últimas
        /// de la empresa.
        /// </summary>
        public Task IncrementarPendientesEmpresaAsync(Guid companyGuid, Guid downloadGuid, DateTime fechaSolicitud, CancellationToken cancellationToken = default)
            => EjecutarAsync(@"
                UPDATE CompaniesData
                SET TienePendientes = COALESCE(TienePendientes, 0) + 1,
                    UltimoDownloadGuid = @DownloadGuid,
                    FechaUltimaDescarga = @FechaSolicitud
                WHERE CompanyGuid = @CompanyGuid",
                new
                {
                    DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid),
                    FechaSolicitud = SQLiteHelper.ToSqlString(fechaSolicitud),
                    CompanyGuid = SQLiteHelper.ToSqlString(companyGuid)
                }, cancellationToken);

        /// <summary>
        /// Resta una descarga pendiente; el contador no baja de cero.
        /// </summary>
        public Task DecrementarPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => EjecutarAsync(@"
                UPDATE CompaniesData
                SET TienePendientes = CASE WHEN COALESCE(TienePendientes, 0) > 0 THEN TienePendientes - 1 ELSE 0 END
                WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// Same as setting the counter to exactly 0.
        /// </summary>
        public Task ResetPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => ActualizarPendientesEmpresaAsync(companyGuid, 0, cancellationToken);

        /// <summary>
        /// Overwrites the counter with the given value as is, unlike the increment and decrement,
        /// which adjust the stored value.
        /// </summary>
        public Task ActualizarPendientesEmpresaAsync(Guid companyGuid, int pendientes, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET TienePendientes = @Pendientes WHERE CompanyGuid = @CompanyGuid",
                new { Pendientes = pendientes, CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// Both values are overwritten, so callers pass running totals, not deltas.
        /// </summary>
        public Task ActualizarCheckpointMigracionAsync(Guid companyGuid, int documentosMigrados, int migracionIntentos, CancellationToken cancellationToken = default)
            => EjecutarAsync(@"
                UPDATE CompaniesData
                SET DocumentosMigrados = @DocumentosMigrados, MigracionIntentos = @MigracionIntentos
                WHERE CompanyGuid = @CompanyGuid",
                new
                {
                    DocumentosMigrados = documentosMigrados,
                    MigracionIntentos = migracionIntentos,
                    CompanyGuid = SQLiteHelper.ToSqlString(companyGuid)
                }, cancellationToken);

        /// <summary>
        /// An empty string counts as no vote for ObtenerEmpresasConVotoFielAsync.
        /// </summary>
        public Task ActualizarVotoFielAsync(Guid companyGuid, string votoFiel, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET VotoFielInvalida = @VotoFiel WHERE CompanyGuid = @CompanyGuid",
                new { VotoFiel = votoFiel, CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// Rows with a NULL or empty vote are left out.
        /// </summary>
        public async Task<List<(Guid CompanyGuid, string VotoFiel)>> ObtenerEmpresasConVotoFielAsync(CancellationToken cancellationToken = default)
        {
            var empresas = await ConsultarAsync(@"
                SELECT CompanyGuid, VotoFielInvalida FROM CompaniesData
                WHERE VotoFielInvalida IS NOT NULL AND VotoFielInvalida <> ''", null, cancellationToken);

            return empresas.Select(e => (e.CompanyGuid, e.VotoFielInvalida)).ToList();
        }

        public Task ActualizarSchemaVersionAsync(Guid companyGuid, string addSchemaVersion, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET AddSchemaVersion = @Version WHERE CompanyGuid = @CompanyGuid",
                new { Version = addSchemaVersion, CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// COALESCE makes a NULL count start from 0, so the first call stores 1.
        /// </summary>
        public Task IncrementarSchemaUpdateAttemptsAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET SchemaUpdateAttempts = COALESCE(SchemaUpdateAttempts, 0) + 1 WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// Borra la versión de esquema y los intentos, para que la empresa se valide otra vez.
        /// </summary>
        public Task ResetSchemaValidationAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => EjecutarAsync("UPDATE CompaniesData SET AddSchemaVersion = NULL, SchemaUpdateAttempts = 0 WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);

        /// <summary>
        /// Activas, con descarga automática y con FIEL.
        /// </summary>
        public Task<IEnumerable<CompanyEntity>> ObtenerEmpresasCandidatasDescargaAsync(CancellationToken cancellationToken = default)
            => ConsultarAsync(@"
                SELECT * FROM CompaniesData
                WHERE EsActiva = 1 AND EsDescargaAutomatica = 1 AND TieneFIEL = 1
                ORDER BY EsFavorita DESC, RFC ASC", null, cancellationToken);

        /// <summary>
        /// A NULL TienePendientes fails "&gt; 0", so those companies are not returned.
        /// </summary>
        public Task<IEnumerable<CompanyEntity>> ObtenerEmpresasConPendientesAsync(CancellationToken cancellationToken = default)
            => ConsultarAsync(@"
                SELECT * FROM CompaniesData
                WHERE EsActiva = 1 AND TienePendientes > 0
                ORDER BY EsFavorita DESC, RFC ASC", null, cancellationToken);

        /// <summary>
        /// Activas sin pendientes cuya base de empresa ya existe en disco.
        /// </summary>
        public async Task<IEnumerable<CompanyEntity>> ObtenerEmpresasSinPendientesConStorageAsync(CancellationToken cancellationToken = default)
        {
            // Unlike the query with pendientes, COALESCE here counts a NULL as zero pendientes.
            var empresas = await ConsultarAsync(@"
                SELECT * FROM CompaniesData
                WHERE EsActiva = 1 AND COALESCE(TienePendientes, 0) = 0
                ORDER BY EsFavorita DESC, RFC ASC", null, cancellationToken);

            // The disk check runs in memory once per company. Rows with a blank RFC are dropped
            // because the database path is built from the RFC.
            return empresas
                .Where(e => !string.IsNullOrWhiteSpace(e.RFC) && System.IO.File.Exists(_dbFactory.GetCompanyDbPath(e.RFC, e.CompanyGuid)))
                .ToList();
        }

        /// <summary>
        /// Null when no company has that Guid.
        /// </summary>
        public async Task<CompanyEntity?> ObtenerPorGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => (await ConsultarAsync("SELECT * FROM CompaniesData WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// The stored DSLID is lowered before the comparison, so a match also needs the parameter
        /// text from ToSqlString to be lowercase. If several rows match, the first returned is
        /// used.
        /// </summary>
        public async Task<CompanyEntity?> ObtenerPorDSLIDGuidAsync(Guid dslidGuid, CancellationToken cancellationToken = default)
            => (await ConsultarAsync("SELECT * FROM CompaniesData WHERE LOWER(DSLID) = @DSLID",
                new { DSLID = SQLiteHelper.ToSqlString(dslidGuid) }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// El RFC puede repetirse en varias empresas; devuelve la primera dada de alta.
        /// </summary>
        public async Task<CompanyEntity?> ObtenerPorRFCAsync(string rfc, CancellationToken cancellationToken = default)
            => (await ConsultarAsync("SELECT * FROM CompaniesData WHERE RFC = @RFC ORDER BY Id LIMIT 1",
                new { RFC = rfc }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// Favourites come first, then RFC in ascending order, the same order as the other list
        /// queries.
        /// </summary>
        public Task<IEnumerable<CompanyEntity>> ObtenerTodasActivasAsync(CancellationToken cancellationToken = default)
            => ConsultarAsync("SELECT * FROM CompaniesData WHERE EsActiva = 1 ORDER BY EsFavorita DESC, RFC ASC", null, cancellationToken);

        public Task<IEnumerable<CompanyEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default)
            => ConsultarAsync("SELECT * FROM CompaniesData ORDER BY EsFavorita DESC, RFC ASC", null, cancellationToken);

        /// <summary>
        /// Empresas cuya FIEL aún no se ha marcado para conversión (AskedToConvert = 0).
        /// </summary>
        public Task<IEnumerable<CompanyEntity>> ObtenerEmpresasConFielSinConvertirAsync(CancellationToken cancellationToken = default)
            => ConsultarAsync(@"
                SELECT c.* FROM CompaniesData c
                INNER JOIN FielRow f ON f.CompanyGuid = c.CompanyGuid
                WHERE COALESCE(f.AskedToConvert, 0) = 0
                ORDER BY c.RFC", null, cancellationToken);

        /// <summary>
        /// True when at least one row has that CompanyGuid.
        /// </summary>
        public async Task<bool> ExisteAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
            return await connection.ExecuteScalarAsync<int>(new CommandDefinition(
                "SELECT COUNT(1) FROM CompaniesData WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken: cancellationToken)) > 0;
        }

        /// <summary>
        /// Con las llaves foráneas activas, borrar la empresa borra también su FIEL y sus
        /// solicitudes de scrapping. Su base de empresa queda en disco.
        /// </summary>
        public Task EliminarFisicoAsync(Guid companyGuid, CancellationToken cancellationToken = default)
            => EjecutarAsync("DELETE FROM CompaniesData WHERE CompanyGuid = @CompanyGuid",
                new { CompanyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken);
    }
}
