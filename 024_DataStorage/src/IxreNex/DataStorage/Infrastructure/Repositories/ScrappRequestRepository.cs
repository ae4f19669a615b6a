/*
 * Stores and reads download scrape request rows in the SQLite table DownloadScrappRequest through
 * Dapper. Each method opens its own connection from the factory's master connection, runs one
 * parameterized command with the caller's cancellation token, and disposes the connection when it
 * returns, so calls share no state beyond the factory. Company GUIDs are written and queried as
 * text through SQLiteHelper.ToSqlString, so inserts and the per-company lookup must use the same
 * conversion for rows to match. Updates and deletes address rows by Id and leave CompanyGuid
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using System.Data.SQLite;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories;

public class ScrappRequestRepository : IScrappRequestRepository
{
    private readonly SqliteDbFactory _dbFactory;

    public ScrappRequestRepository(SqliteDbFactory dbFactory)
    {
        // Rejecting a null factory here lets every method call it without checking.
        _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
    }

    // --- INSERTAR UNO
    public async Task InsertarAsync(DownloadScrappRequestEntity request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw new ArgumentNullException(nameof(request));
        // An empty GUID or a blank RFC is rejected before any connection is opened; Id is not in
        // the column list, so any value on the entity is not written.
        if (request.CompanyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid es requerido", nameof(request.CompanyGuid));
        if (string.IsNullOrWhiteSpace(request.Rfc))
            throw new ArgumentException("RFC es requerido", nameof(request.Rfc));

        const string sql = @"
            INSERT INTO DownloadScrappRequest (
                CompanyGuid, Fecha, UltimaSolicitud, TotalSolicitudes, Rfc
            ) VALUES (
                @CompanyGuid, @Fecha, @UltimaSolicitud, @TotalSolicitudes, @Rfc
            )";

        using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        
        // CompanyGuid goes in as the text form from SQLiteHelper so that it compares equal to the
        // parameter built the same way in ObtenerUltimoPorCompanyAsync.
        await connection.ExecuteAsync(new CommandDefinition(sql, new
        {
            CompanyGuid = SQLiteHelper.ToSqlString(request.CompanyGuid),
            request.Fecha,
            request.UltimaSolicitud,
            request.TotalSolicitudes,
            request.Rfc
        }, cancellationToken: cancellationToken));
    }
    
    public async Task InsertarVariosAsync(IEnumerable<DownloadScrappRequestEntity> requests, CancellationToken cancellationToken = default)
{
    if (requests == null) throw new ArgumentNullException(nameof(requests));

    // Materializing once means validation and the insert see the same items and a lazy sequence is
    // enumerated only once; an empty input returns without opening a connection.
    var requestList = requests.ToList();
    if (!requestList.Any()) return;

    // Validación previa
    foreach (var request in requestList)
    {
        // All items are checked before anything is written, so one invalid item stops the whole
        // batch with no rows inserted.
        if (request.CompanyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid requerido para uno de los requests");
        if (string.IsNullOrWhiteSpace(request.Rfc))
            throw new ArgumentException("RFC requerido para uno de los requests");
    }

    const string sql = @"
        INSERT INTO DownloadScrappRequest (
            CompanyGuid, Fecha, UltimaSolicitud, TotalSolicitudes, Rfc
        ) VALUES (
            @CompanyGuid, @Fecha, @UltimaSolicitud, @TotalSolicitudes, @Rfc
        )";

    // Convertir a objetos simples con SQLiteHelper
    var requestObjects = requestList.Select(request => new
    {
        CompanyGuid = SQLiteHelper.ToSqlString(request.CompanyGuid),
        request.Fecha,
        request.UltimaSolicitud,
        request.TotalSolicitudes,
        request.Rfc
    });

    using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
    
    // Given a sequence of parameter objects, Dapper runs the INSERT once per element; no
    // transaction is opened here.
    await connection.ExecuteAsync(new CommandDefinition(sql, requestObjects, 
        cancellationToken: cancellationToken));
}
    // --- ACTUALIZAR
    public async Task ActualizarAsync(DownloadScrappRequestEntity request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw new ArgumentNullException(nameof(request));
        // Zero or negative ids are refused; if no row has this Id the UPDATE affects nothing and
        // the affected-row count is discarded, so no error is raised. CompanyGuid is not in the
        // SET list, so a row cannot move to another company.
        if (request.Id <= 0) throw new ArgumentException("Id debe ser mayor a 0", nameof(request.Id));

        const string sql = @"
            UPDATE DownloadScrappRequest SET
                Fecha = @Fecha,
                UltimaSolicitud = @UltimaSolicitud,
                TotalSolicitudes = @TotalSolicitudes,
                Rfc = @Rfc
            WHERE Id = @Id";

        using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        
        await connection.ExecuteAsync(new CommandDefinition(sql, new { 
            request.Id,
            request.Fecha,
            request.UltimaSolicitud,
            request.TotalSolicitudes,
            request.Rfc
        }, cancellationToken: cancellationToken));
    }

    // --- OBTENER POR COMPANY
    public async Task<DownloadScrappRequestEntity> ObtenerUltimoPorCompanyAsync(Guid companyGuid, CancellationToken cancellationToken = default)
    {
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        // Sorting by Fecha descending with LIMIT 1 returns the most recent row for the company;
        // when none exists QueryFirstOrDefaultAsync yields the default value.
        const string sql = @"
            SELECT * FROM DownloadScrappRequest 
            WHERE CompanyGuid = @companyGuid 
            ORDER BY Fecha DESC LIMIT 1";

        using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        
        return await connection.QueryFirstOrDefaultAsync<DownloadScrappRequestEntity>(new CommandDefinition(sql, new { 
            companyGuid = SQLiteHelper.ToSqlString(companyGuid) 
        }, cancellationToken: cancellationToken));
    }

    // --- OBTENER TODAS
    public async Task<IEnumerable<DownloadScrappRequestEntity>> ObtenerTodasAsync(CancellationToken cancellationToken = default)
    {
        const string sql = @"
            SELECT * FROM DownloadScrappRequest";

        using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        // No filter is applied, so every row is returned; Dapper buffers results by default, so
        // they are read before the connection is disposed.
        return await connection.QueryAsync<DownloadScrappRequestEntity>(new CommandDefinition(sql, 
            cancellationToken: cancellationToken));
    }

    // --- ELIMINAR
    public async Task EliminarAsync(int id, CancellationToken cancellationToken = default)
    {
        // A valid id with no matching row deletes nothing and raises no error.
        if (id <= 0) throw new ArgumentException("Id debe ser mayor a 0", nameof(id));

        const string sql = "DELETE FROM DownloadScrappRequest WHERE Id = @id";
        
        using var connection = await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        
        await connection.ExecuteAsync(new CommandDefinition(sql, new { id }, 
            cancellationToken: cancellationToken));
    }
}
