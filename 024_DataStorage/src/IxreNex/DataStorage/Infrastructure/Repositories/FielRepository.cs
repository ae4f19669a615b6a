/*
 * Stores and reads FIEL configuration rows in the FielRow table, always through a master SQLite
 * connection taken from the injected factory. Rows are matched by company GUID, which is passed
 * through SQLiteHelper.ToSqlString before it becomes a parameter. Each method opens and disposes
 * its own connection, so the factory is the only state shared between calls. The two insert
 * methods write rows first and then ask the factory to ensure a company database for each RFC and
 * GUID pair. The bulk insert writes in batches of 200 rows, each in its own transaction, and then
 * runs at most 10 company-database calls at a time.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Repositorio para gestionar configuraciones de e.firma (FIEL) en SQLite
    /// </summary>
    public class FielRepository : IFielRepository
    {
        /// <summary>
        /// Supplies master connections and the per-company database step; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly SqliteDbFactory _dbFactory;

        public FielRepository(SqliteDbFactory dbFactory)
        {
            // A null factory fails here at construction instead of at the first query.
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// Inserta una nueva configuración de FIEL
        /// </summary>
        public async Task InsertarAsync(FielEntity fiel, CancellationToken cancellationToken = default)
        {
            if (fiel == null) throw new ArgumentNullException(nameof(fiel));
            // An empty GUID is rejected because every lookup, update and delete filters on
            // CompanyGuid.
            if (fiel.CompanyGuid == Guid.Empty) throw new ArgumentException("CompanyGuid es requerido", nameof(fiel.CompanyGuid));
            if (string.IsNullOrWhiteSpace(fiel.CertificateName)) throw new ArgumentException("CertificateName es requerido", nameof(fiel.CertificateName));

            const string sql = @"
                INSERT INTO FielRow (
                    CompanyGuid,RFC, CertificateName, CertificateFullPath,
                    KeyName, KeyFullPath, Password, FechaVencimiento,  AskedToConvert
                ) VALUES (
                    @CompanyGuid,@RFC, @CertificateName, @CertificateFullPath,
                    @KeyName, @KeyFullPath, @Password, @FechaVencimiento,  @AskedToConvert
                )";

            // The connection is disposed at the end of this block, so it is already closed when
            // the company database step runs.
            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                await connection.ExecuteAsync(new CommandDefinition(sql, new
                {
                    CompanyGuid = SQLiteHelper.ToSqlString(fiel.CompanyGuid),
                    fiel.RFC,
                    fiel.CertificateName,
                    fiel.CertificateFullPath,
                    fiel.KeyName,
                    fiel.KeyFullPath,
                    fiel.Password,
                    FechaVencimiento = SQLiteHelper.ToSqlString(fiel.FechaVencimiento),
                    fiel.AskedToConvert
                }, cancellationToken: cancellationToken));
            }
            // Runs only after the insert succeeds. If this call throws, the FielRow row stays
            // inserted, because nothing here undoes it.
            await _dbFactory.EnsureCompanyDatabaseAsync(fiel.RFC, fiel.CompanyGuid, cancellationToken);

        }

        /// <summary>
        /// Inserta múltiples registros FIEL de forma optimizada
        /// </summary>
        public async Task InsertarFielesBulkAsync(IEnumerable<FielEntity> fieles, CancellationToken cancellationToken = default)
        {
            if (fieles == null) throw new ArgumentNullException(nameof(fieles));
            // The input is read once into a list, so validation, batching and the company step all
            // see the same items.
            var fielesList = fieles.ToList();
            // Empty input returns before any connection is opened.
            if (!fielesList.Any())
                return;

            // Validar datos antes de insertar
            foreach (var fiel in fielesList)
            {
                if (fiel.CompanyGuid == Guid.Empty)
                    throw new ArgumentException("CompanyGuid es requerido", nameof(fiel.CompanyGuid));
                if (string.IsNullOrWhiteSpace(fiel.CertificateName))
                    throw new ArgumentException("CertificateName es requerido", nameof(fiel.CertificateName));
            }

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                // Process in batches to avoid extremely large SQL statements/params
                const int batchSize = 200; // adjust if needed based on parameter limits and row size

                // For example, 450 items give offsets 0, 200 and 400, which make batches of 200,
                // 200 and 50.
                for (int offset = 0; offset < fielesList.Count; offset += batchSize)
                {
                    // Cancellation is checked between batches. Batches already committed stay in
                    // the table.
                    cancellationToken.ThrowIfCancellationRequested();

                    var batch = fielesList.Skip(offset).Take(batchSize).ToList();

                    // INSERT OR IGNORE makes SQLite skip, without an error, any row that breaks a
                    // table constraint. The single-row insert uses a plain INSERT and fails on
                    // such a row.
                    var sqlBuilder = new System.Text.StringBuilder(@"
        INSERT OR IGNORE INTO FielRow (
            CompanyGuid, RFC, CertificateName, CertificateFullPath,
            KeyName, KeyFullPath, Password, FechaVencimiento, AskedToConvert
        ) VALUES ");

                    // Each batch gets a fresh parameter set, so the index suffixes restart at 0. A
                    // full batch of 200 rows binds 1800 parameters.
                    var parameters = new DynamicParameters();

                    for (int i = 0; i < batch.Count; i++)
                    {
                        var fiel = batch[i];
                        // The index i ties each VALUES tuple to its own named parameters. Row 3 of
                        // a batch, for example, uses @Guid_3 through @Asked_3.
                        sqlBuilder.Append($"(@Guid_{i}, @Rfc_{i}, @CertName_{i}, @CertPath_{i}, ");
                        sqlBuilder.Append($"@KeyName_{i}, @KeyPath_{i}, @Pass_{i}, @FechaVen_{i}, @Asked_{i})");

                        // A separator goes after every tuple except the last. Three rows give
                        // "(...), (...), (...)".
                        if (i < batch.Count - 1)
                            sqlBuilder.Append(", ");

                        // The GUID is converted the same way here as in the single insert, so rows
                        // from either path can be found by the same lookups.
                        parameters.Add($"Guid_{i}", SQLiteHelper.ToSqlString(fiel.CompanyGuid));
                        parameters.Add($"Rfc_{i}", fiel.RFC);
                        parameters.Add($"CertName_{i}", fiel.CertificateName);
                        parameters.Add($"CertPath_{i}", fiel.CertificateFullPath);
                        parameters.Add($"KeyName_{i}", fiel.KeyName);
                        parameters.Add($"KeyPath_{i}", fiel.KeyFullPath);
                        parameters.Add($"Pass_{i}", fiel.Password);
                        parameters.Add($"FechaVen_{i}", SQLiteHelper.ToSqlString(fiel.FechaVencimiento));
                        parameters.Add($"Asked_{i}", fiel.AskedToConvert);
                    }

                    // Each batch commits on its own. If a later batch fails, only that batch is
                    // rolled back and the earlier ones stay.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            await connection.ExecuteAsync(new CommandDefinition(sqlBuilder.ToString(), parameters,transaction: transaction,
                                cancellationToken: cancellationToken));
                            transaction.Commit();
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }
                }
            }

            // Crear bases de datos de eFirma en paralelo (fuera de la transacción principal)
            var empresas = fielesList
                .Select(f => new { f.RFC, f.CompanyGuid })
                .Distinct()
                .ToList();

            // Distinct compares the anonymous objects by their RFC and CompanyGuid values.
            // Repeated pairs lead to one database call, while one GUID with two different RFCs
            // leads to two calls.
            if (empresas.Any())
            {
                // The semaphore has 10 slots. Each task takes a slot before it starts, which caps
                // the number of concurrent EnsureCompanyDatabaseAsync calls.
                var semaphore = new SemaphoreSlim(10); // Limitar a 10 operaciones paralelas de DDL
                var tareas = new List<Task>();

                foreach (var empresa in empresas)
                {
                    // The wait happens inside the loop, so the eleventh company's task is not
                    // created until an earlier task releases its slot.
                    await semaphore.WaitAsync(cancellationToken);
                    tareas.Add(Task.Run(async () =>
                    {
                        try
                        {
                            await _dbFactory.EnsureCompanyDatabaseAsync(empresa.RFC, empresa.CompanyGuid, cancellationToken);
                        }
                        finally
                        {
                            // The slot is released in finally, so a task that fails still frees
                            // its place for the next company.
                            semaphore.Release();
                        }
                    }, cancellationToken));
                }

                // Awaiting WhenAll rethrows a failure from any task only after all tasks have
                // finished. The FielRow inserts are already committed by then.
                await Task.WhenAll(tareas);
            }
        }

        /// <summary>
        /// Actualiza una configuración de FIEL existente
        /// </summary>
        public async Task ActualizarAsync(FielEntity fiel, CancellationToken cancellationToken = default)
        {
            if (fiel == null) throw new ArgumentNullException(nameof(fiel));
            // Only CompanyGuid is required here, because the update matches on it alone.
            if (fiel.CompanyGuid == Guid.Empty) throw new ArgumentException("CompanyGuid es requerido", nameof(fiel.CompanyGuid));

            // Every row with the given CompanyGuid gets the new values. If no row matches, nothing
            // changes and no error is raised.
            const string sql = @"
                UPDATE FielRow SET
                    RFC=@RFC,
                    CertificateName = @CertificateName,
                    CertificateFullPath = @CertificateFullPath,
                    KeyName = @KeyName,
                    KeyFullPath = @KeyFullPath,
                    Password = @Password,
                    FechaVencimiento = @FechaVencimiento,
                    AskedToConvert = @AskedToConvert
                WHERE CompanyGuid = @CompanyGuid";

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                // CompanyGuid is converted with the same helper used on insert so that the WHERE
                // clause compares it in the same stored form.
                await connection.ExecuteAsync(new CommandDefinition(sql, new
                {
                    fiel.RFC,
                    fiel.CertificateName,
                    fiel.CertificateFullPath,
                    fiel.KeyName,
                    fiel.KeyFullPath,
                    fiel.Password,
                    fiel.FechaVencimiento,
                    fiel.AskedToConvert,
                    CompanyGuid = SQLiteHelper.ToSqlString(fiel.CompanyGuid)
                }, cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// Obtiene la configuración de FIEL para una empresa específica
        /// </summary>
        public async Task<FielEntity> ObtenerPorCompanyGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            // The GUID check happens before any connection is opened.
            if (companyGuid == Guid.Empty) throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            const string sql = "SELECT * FROM FielRow WHERE CompanyGuid = @companyGuid";

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                // When no row matches, a new FielEntity is returned instead of null, so callers
                // must inspect its fields to tell that the record is absent. The query has no
                // ORDER BY, so if several rows share the GUID, which one comes back is not
                // defined.
                return await connection.QueryFirstOrDefaultAsync<FielEntity>(new CommandDefinition(
                    sql, 
                    new { companyGuid = SQLiteHelper.ToSqlString(companyGuid) },
                    cancellationToken: cancellationToken)) ?? new FielEntity();
            }
        }

        /// <summary>
        /// Obtiene todas las configuraciones de FIEL
        /// </summary>
        public async Task<IEnumerable<FielEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default)
        {
            // Rows are ordered by the stored string form of the GUID.
            const string sql = "SELECT * FROM FielRow ORDER BY CompanyGuid";

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                // Dapper buffers these results by default, so the returned sequence can still be
                // read after the connection is disposed.
                return await connection.QueryAsync<FielEntity>(new CommandDefinition(sql, cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// Elimina una configuración de FIEL
        /// </summary>
        public async Task EliminarAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            // An empty GUID is rejected before any connection is opened.
            if (companyGuid == Guid.Empty) throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            const string sql = "DELETE FROM FielRow WHERE CompanyGuid = @companyGuid";
            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                // Deleting a GUID that has no row completes without an error. This removes only
                // the FielRow entry; the company database is left as it is.
                await connection.ExecuteAsync(new CommandDefinition(sql, new { companyGuid = SQLiteHelper.ToSqlString(companyGuid) }, cancellationToken: cancellationToken));
            }
        }
    }
}
