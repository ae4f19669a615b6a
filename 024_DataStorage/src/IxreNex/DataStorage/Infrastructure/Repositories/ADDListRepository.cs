/*
 * Stores and reads DSLID-to-RFC associations in the ADDList table through Dapper. Each of the
 * three operations validates its input first, then opens its own master connection from the shared
 * factory, runs one SQL statement and disposes the connection when the using block ends, so calls
 * share no connection or transaction state.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Repositorio para gestionar la tabla ADDList (asociación DSLID-RFC)
    /// </summary>
    public class ADDListRepository : IADDListRepository
    {
        private readonly SqliteDbFactory _dbFactory;

        public ADDListRepository(SqliteDbFactory dbFactory)
        {
            // A missing factory fails here at construction rather than on the first database call.
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// Inserta un nuevo registro en ADDList
        /// </summary>
        public async Task InsertarAsync(ADDListEntity item, CancellationToken cancellationToken = default)
        {
            // Null, empty or whitespace-only DSLID or RFC values are rejected before any
            // connection is opened.
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (string.IsNullOrWhiteSpace(item.DSLID))
                throw new ArgumentException("DSLID es requerido", nameof(item.DSLID));

            if (string.IsNullOrWhiteSpace(item.RFC))
                throw new ArgumentException("RFC es requerido", nameof(item.RFC));

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                const string sql = @"
                INSERT INTO ADDList (DSLID, RFC) 
                VALUES (@DSLID, @RFC)";

                // Dapper fills @DSLID and @RFC from the entity's properties of the same names, so
                // those property names must match the SQL parameters.
                await connection.ExecuteAsync(
                    new CommandDefinition(sql, item, cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// Obtiene todos los registros de ADDList
        /// </summary>
        public async Task<IEnumerable<ADDListEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default)
        {
            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                const string sql = "SELECT * FROM ADDList";

                // CommandDefinition is buffered by default, so Dapper reads every row into memory
                // before the using block disposes the connection.
                return await connection.QueryAsync<ADDListEntity>(
                    new CommandDefinition(sql, cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// Actualiza el RFC de una asociación existente por DSLID
        /// </summary>
        public async Task ActualizarAsync(Guid DSLID, string RFC, CancellationToken cancellationToken = default)
        {
            // Here the key arrives as a Guid, unlike the string DSLID on insert, so Guid.Empty is
            // the rejected value.
            if (DSLID == Guid.Empty)
                throw new ArgumentException("DSLID no puede estar vacío", nameof(DSLID));

            if (string.IsNullOrWhiteSpace(RFC))
                throw new ArgumentException("RFC no puede estar vacío", nameof(RFC));

            using (var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken))
            {
                const string sql = "UPDATE ADDList SET RFC = @RFC WHERE DSLID = @DSLID";

                // If no row has this DSLID, nothing is updated and no error is raised, because the
                // affected-row count is discarded.
                await connection.ExecuteAsync(
                    new CommandDefinition(sql, new { DSLID = SQLiteHelper.ToSqlString(DSLID), RFC }, cancellationToken: cancellationToken));
            }
        }
    }
}
