/*
 * Updates and inserts rows of the DownloadDocument and DownloadPackages tables through a
 * connection obtained for an rfc and companyGuid pair. Most methods first validate their keys.
 * They then pass a callback to _dbFactory.ExecuteWithCompanyAsync, which supplies the connection
 * that runs one parameterized Dapper statement. InsertBatchAsync instead takes the company lock
 * and a connection itself and hands documents in groups of 500 to its connection-level overload,
 * reporting progress after each group. The update methods discard the affected-row counts that
 * Dapper returns.
 */
using System;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Facade.DTOs;
using Dapper;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.DataStorage.Infrastructure.Repositories;

public partial class DownloadReqDocument  : IDownloadReqDocument
{
    /// <summary>
    /// Actualiza un documento en la cola de descarga
    /// </summary>
    public async Task UpdateAsync(
    string rfc,
    Guid companyGuid,
     int Id, 
    string estatusDescarga,
    int ADD,
    CancellationToken cancellationToken = default
    )
    {
     // The keys are checked before any database work. A whitespace-only rfc such as "  ",
     // Guid.Empty, or an Id of 0 or below throws ArgumentException, so no connection is requested
     // for bad input.
     if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (Id <= 0)
            throw new ArgumentException("DocumentId no puede estar vacío", nameof(Id));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                // The row must match both Id and ADD. If no row matches the pair, nothing changes
                // and no error is raised, because the affected count from ExecuteAsync is ignored.
                const string sql = """
                    update DownloadDocument
                    set estatusDescarga = @estatusDescarga
                    where Id = @Id and ADD =  @ADD;
                    """;
           
                
                await conn.ExecuteAsync(sql, new
                {
                    Id = Id,
                    estatusDescarga = estatusDescarga,
                    ADD = ADD
                });
            },
            cancellationToken);
    }
      /// <summary>
      /// Sets the scrapWaitLink flag on one DownloadDocument row matched by Id alone, whereas
      /// UpdateAsync also requires ADD. Keys are validated the same way as in UpdateAsync.
      /// </summary>
      public async Task ScrapWaitLinkAreaAsync(
    string rfc,
    Guid companyGuid,
    int Id,
    bool scrapWaitLink,
    CancellationToken cancellationToken = default
    
    )
    {
     if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (Id <= 0)
            throw new ArgumentException("DocumentId no puede estar vacío", nameof(Id));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                const string sql = """
                    update DownloadDocument
                    set scrapWaitLink = @scrapWaitLink
                    where Id = @Id;
                    """;
           
                
                await conn.ExecuteAsync(sql, new
                {
                    Id = Id,
                    scrapWaitLink = scrapWaitLink,
                });
            },
            cancellationToken);
    }
    /// <summary>
    /// Writes urlDescarga on a DownloadPackages row, so Id here identifies a package row rather
    /// than a DownloadDocument row. Validation is the same as in the other update methods.
    /// </summary>
    public async Task UpdateUrlDescargaAsync(
    string rfc,
    Guid companyGuid,
    int Id,
    string urlDescarga,
    CancellationToken cancellationToken = default
    
    )
    {
     if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (Id <= 0)
            throw new ArgumentException("DocumentId no puede estar vacío", nameof(Id));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                const string sql = """
                    update DownloadPackages
                    set urlDescarga = @urlDescarga
                    where Id = @Id;
                    """;
           
                
                await conn.ExecuteAsync(sql, new
                {
                    Id = Id,
                    urlDescarga = urlDescarga,
                });
            },
            cancellationToken);
    }
     /// <summary>
     /// Records the current step of a package. responsable, proceso and observaciones replace the
     /// stored values, and ultimaActualizacion is stamped with DateTime.UtcNow, taken when the
     /// parameter object is built. estatus is left unchanged.
     /// </summary>
     public async Task UpdateEstatusPasoAsync(
    string rfc,
    Guid companyGuid,
    int Id,
    string responsable,
    string proceso,
    string observaciones,
    CancellationToken cancellationToken = default
    
    )
    {
     if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (Id <= 0)
            throw new ArgumentException("DocumentId no puede estar vacío", nameof(Id));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                const string sql = """
                    update DownloadPackages
                    set
                    responsable = @responsable,
                    proceso = @proceso,
                    observaciones = @observaciones,
                    ultimaActualizacion = @ultimaActualizacion
                    where Id = @Id;
                    """;
           
                
                await conn.ExecuteAsync(sql, new
                {
                    Id = Id,
                    responsable = responsable,
                    proceso = proceso,
                    observaciones = observaciones,
                    ultimaActualizacion = DateTime.UtcNow
                });
            },
            cancellationToken);
    }
      /// <summary>
      /// Marks a package finished by writing referencia and the step fields and setting estatus to
      /// the fixed literal 'COMPLETED'.
      /// </summary>
      public async Task UpdateToCompletedAsync(
    string rfc,
    Guid companyGuid,
    int Id,
    string referencia,
    string responsable,
    string proceso,
    string observaciones,
    CancellationToken cancellationToken = default
    
    )
    {
     if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (Id <= 0)
            throw new ArgumentException("DocumentId no puede estar vacío", nameof(Id));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                const string sql = """
                    update DownloadPackages
                    set referencia = @referencia,
                    responsable = @responsable,
                    proceso = @proceso,
                    observaciones = @observaciones,
                    estatus = 'COMPLETED'
                    where Id = @Id;
                    """;
           
                
                await conn.ExecuteAsync(sql, new
                {
                    Id = Id,
                    referencia = referencia,
                    responsable = responsable,
                    proceso = proceso,
                    observaciones  = observaciones
                });
            },
            cancellationToken);
    }
    
     /// <summary>
    ///  Actualiza estatusDescarga de múltiples documentos
    /// </summary>
    public async Task UpdateBulkEstatusAsync(
        string rfc,
        Guid companyGuid,
        IEnumerable<(int Id, string estatusDescarga, int ADD)> updates,
        CancellationToken ct = default)
    {
        // A null or empty sequence returns before any connection is requested, so rfc and
        // companyGuid are used only when there are items to update.
        if (updates == null) return;

        // Materializing the sequence once keeps the Count check and the parameter sequence on the
        // same items, even if updates is a lazy query.
        var list = updates.ToList();
        if (list.Count == 0)
        {
            return;
        }

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                // This is the same statement as in UpdateAsync, so each tuple updates only the row
                // that matches both its Id and its ADD.
                const string sql = """
                update DownloadDocument
                set estatusDescarga = @estatusDescarga
                where Id = @Id and ADD =  @ADD;
                """;

                // Ejecuta un UPDATE por item (Dapper) con los parámetros requeridos.

                await conn.ExecuteAsync(sql, list.Select(x => new
                {
                    Id = x.Id,
                    estatusDescarga = x.estatusDescarga,
                    ADD = x.ADD
                }));
            },
            ct);
    }
    public async Task<int> InsertBatchAsync(
    string rfc,
    Guid companyGuid,
    Guid downloadGuid,
    IEnumerable<DownloadDocumentEntity> documents,
    IProgress<BatchProgress>? progress = null,
    CancellationToken ct = default)
    {
        // Null or empty input returns 0 without taking the company lock.
        if (documents == null || !documents.Any())
            return 0;
        
        var totalInserted = 0;
            
        // The lock is taken before the connection is opened. Both using declarations are released
        // in reverse order when the method exits, so the lock is held across every batch,
        // including the last.
        using var lockRelease = await _dbFactory.LockCompanyAsync(rfc, companyGuid, ct);
        using var conn = await _dbFactory.GetCompanyConnectionAsync(rfc, companyGuid, ct);
        
        // Grouping by index divided by 500 splits the documents into lists of 500 in their
        // original order. For example, 1,200 documents give batches of 500, 500 and 200.
        var batches = documents
            .Select((x, i) => new { x, i })
            .GroupBy(x => x.i / 500)
            .Select(x => x.Select(v => v.x).ToList());

        var batchNumber = 0;
        foreach (var batch in batches)
        {
            // Cancellation is checked only between batches. Batches already inserted stay in the
            // database when it fires.
            ct.ThrowIfCancellationRequested();
            
            // totalInserted adds up the counts returned by the connection-level overload, not the
            // batch sizes.
            var inserted = await InsertBatchAsync(conn, batch, downloadGuid, companyGuid, ct);
            totalInserted += inserted;
            batchNumber++;

            // With 1,200 documents the reports carry BatchActual 1, 2, 3 and ItemsEnBatch 500,
            // 500, 200. Nothing is reported when progress is null.
            progress?.Report(new BatchProgress
            {
                TotalProcesados = totalInserted,
                BatchActual = batchNumber,
                ItemsEnBatch = batch.Count
            });
        }
        
        return totalInserted;
    }
    
    /// <summary>
    /// Sets edoDescarga and FechaDescarga on the documents of one download that pass the
    /// statement's filters. All three keys are validated first, including a non-empty downloadGuid.
    /// </summary>
    public async Task ActualizarEdoDescargaAsync(
    string rfc,
    Guid companyGuid,
    Guid downloadGuid,
    CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
        
        if (companyGuid == Guid.Empty)
            throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

        if (downloadGuid == Guid.Empty)
            throw new ArgumentException("DownloadGuid no puede estar vacío", nameof(downloadGuid));

        await _dbFactory.ExecuteWithCompanyAsync(
            rfc,
            companyGuid,
            async conn =>
            {
                // A document qualifies only if its XMLContent contains the text <cfdi:Complemento>
                // anywhere, since LIKE has % on both sides. Its package, found through idDescarga,
                // must also have estatus 'DOWNLOADED' and emisiones above 0. Documents that fail
                // either test keep their values.
                const string sql = """
                    UPDATE DownloadDocument
                    SET edoDescarga = 'ESPEDIENTE',
                        FechaDescarga = @FechaDescarga
                    WHERE DownloadGuid = @DownloadGuid
                      AND XMLContent LIKE '%<cfdi:Complemento>%'
                      AND EXISTS (
                          SELECT 1 
                          FROM DownloadPackages p 
                          WHERE p.Id = DownloadDocument.idDescarga 
                            AND p.estatus = 'DOWNLOADED'
                            AND p.emisiones > 0
                      );
                    """;

                // One UTC timestamp is bound as a single parameter, so every row updated by this
                // call receives the same FechaDescarga.
                await conn.ExecuteAsync(sql, new
                {
                    FechaDescarga = DateTime.UtcNow,
                    DownloadGuid = downloadGuid
                });
            },
            cancellationToken);
    }
}
