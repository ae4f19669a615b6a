using System;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Facade.DTOs;
using Dapper;
using IxreNex.Common.Models;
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
     // The same three checks appear in every single-row update. They reject a blank rfc, an empty
     // company Guid, and an Id of zero or below before any connection is opened.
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
                // The row must match both Id and ADD. If ADD differs, zero rows are updated and
                // the call still completes normally.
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
      /// Sets the scrapWaitLink flag on a DownloadDocument row, matched only by Id.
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
    /// This method writes to DownloadPackages, not DownloadDocument, so Id here is a package Id.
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
     /// Records the current step of a package. ultimaActualizacion is set to the UTC time of this
     /// call.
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
      /// Marks a package as COMPLETED along with its reference and step details. This statement
      /// does not change ultimaActualizacion.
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
        // A null or empty list returns without opening the company database.
        if (updates == null) return;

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
        // With no documents, the method returns 0 before taking the lock or opening a connection.
        if (documents == null || !documents.Any())
            return 0;
        
        var totalInserted = 0;
            
        // The company lock is taken once and held for all batches. Other lock holders for this
        // company wait until the whole set is written, not just one batch.
        using var lockRelease = await _dbFactory.LockCompanyAsync(rfc, companyGuid, ct);
        using var conn = await _dbFactory.GetCompanyConnectionAsync(rfc, companyGuid, ct);
        
        // Documents are split into groups of 500 by position. For example, 1,250 documents become
        // batches of 500, 500 and 250, numbered 1 to 3 in the progress reports.
        var batches = documents
            .Select((x, i) => new { x, i })
            .GroupBy(x => x.i / 500)
            .Select(x => x.Select(v => v.x).ToList());

        var batchNumber = 0;
        foreach (var batch in batches)
        {
            // Cancellation is checked only between batches and per row. Batches already written
            // stay in the database because nothing here undoes them.
            ct.ThrowIfCancellationRequested();
            
            var inserted = await InsertBatchAsync(conn, batch, downloadGuid, companyGuid, ct);
            totalInserted += inserted;
            batchNumber++;

            // TotalProcesados is the running sum of what each batch call returned. ItemsEnBatch is
            // the batch size, so the two can differ.
            progress?.Report(new BatchProgress
            {
                TotalProcesados = totalInserted,
                BatchActual = batchNumber,
                ItemsEnBatch = batch.Count
            });
        }
        
        // The value returned is the sum of the per-batch results, not a count of the documents
        // passed in.
        return totalInserted;
    }
    
    /// <summary>
    /// Marks the downloaded documents of one download run. All three identifiers must be non-empty.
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
                // A document is marked only when three things hold: it belongs to this download,
                // its XMLContent contains the literal complement tag, and its package is
                // DOWNLOADED with emisiones above zero. Documents that do not match keep their
                // current edoDescarga.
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

                // FechaDescarga is stored in UTC, the same as the other timestamps written here.
                await conn.ExecuteAsync(sql, new
                {
                    FechaDescarga = DateTime.UtcNow,
                    DownloadGuid = downloadGuid
                });
            },
            cancellationToken);
    }
    
    private async Task<int> InsertBatchAsync(
        SQLiteConnection conn,
        List<DownloadDocumentEntity> items,
        Guid downloadGuid,
        Guid companyGuid,
        CancellationToken ct)
    {
        // INSERT OR IGNORE skips any row that would break a uniqueness or other constraint, and
        // raises no error. Re-sending the same documents does not throw.
        const string sql = """
        INSERT OR IGNORE INTO DownloadDocument (
            "Guid", "DownloadGuid", "CompanyGuid",
            "UUIDFiscal", "Serie", "Folio",
            "FechaEmision", "FechaTimbrado", "RFCEmisor", "NombreEmisor",
            "RFCReceptor", "NombreReceptor", "RFCACuentaTerceros", "NombreACuentaTerceros",
            "SubTotal", "Descuento", "Total", "Sello",
            "TFDOrigenDocumento","TFDFechaTimbrado", "TFDSelloDigital", "TFDVersion",
            "DomFiscalEmisor", "Moneda", "TipoCambio", "Complementos", "Impuestos", "Version",
            "IdDocumento", "MetodoPago", "FormaPago", "MetodoEnvio",
            "NumeroPedimentoAduana", "Confirmacion",
            "UsoCFDI", "RegimenFiscalEmisor", "RegimenFiscalReceptor", "DomFiscalReceptor",
            "NoCertificado", "CertEmisor", "CertSAT",
            "Estado", "TipoComprobante", "TipoCambioPagos",
            "EsCancelable", "FechaCancelacion", "EstatusSAT",
            "DevEfecto", "FechaCert", "CadenaOriginal",
            "XMLContent", "EsUnicaPPD", "EsCompletaPUE",
            "fecingreso", "updated_at", "vigente", "archivo", edoDescarga, idDescarga
            
        ) VALUES (
            @Guid, @DownloadGuid, @CompanyGuid,
            @UUIDFiscal, @Serie, @Folio,
            @FechaEmision, @FechaTimbrado, @RFCEmisor, @NombreEmisor,
            @RFCReceptor, @NombreReceptor, @RFCACuentaTerceros, @NombreACuentaTerceros,
            @SubTotal, @Descuento, @Total, @Sello,
            @TFDOrigenDocumento,@TFDFechaTimbrado, @TFDSelloDigital, @TFDVersion,
            @DomFiscalEmisor, @Moneda, @TipoCambio, @Complementos, @Impuestos, @Version,
            @IdDocumento, @MetodoPago, @FormaPago, @MetodoEnvio,
            @NumeroPedimentoAduana, @Confirmacion,
            @UsoCFDI, @RegimenFiscalEmisor, @RegimenFiscalReceptor, @DomFiscalReceptor,
            @NoCertificado, @CertEmisor, @CertSAT,
            @Estado, @TipoComprobante, @TipoCambioPagos,
            @EsCancelable, @FechaCancelacion, @EstatusSAT,
            @DevEfecto, @FechaCert, @CadenaOriginal,
            @XMLContent, @EsUnicaPPD, @EsCompletaPUE,
            @fecingreso, @updated_at, @vigente, @archivo, @edoDescarga, @idDescarga
        )
        """;
        // All rows in one batch get the same updated_at value, taken before the first insert.
        var timestamp = DateTime.UtcNow;

        // Parameters are built by reflection from the anonymous object's property names, so each
        // property name must match an @name in the SQL. A null value is sent as DBNull so the
        // column gets NULL.
        int BatchSql(string sql, object parameters)
        {
            using var cmd = new SQLiteCommand(sql, conn);
        
            var properties = parameters.GetType().GetProperties();
            foreach (var prop in properties)
            {
                var paramName = "@" + prop.Name;
                var value = prop.GetValue(parameters) ?? DBNull.Value;
                cmd.Parameters.AddWithValue(paramName, value);
            }
        
            return cmd.ExecuteNonQuery();
        }
        
        
        // Each document runs as its own command on the shared connection, outside the transaction
        // opened below. A failure midway keeps the rows already inserted.
        foreach (var item in items)
        {
            ct.ThrowIfCancellationRequested();

            BatchSql(sql, new
                {
                    Guid = item.Guid,
                    DownloadGuid = downloadGuid,
                    CompanyGuid = companyGuid,
                    UUIDFiscal = item.UUIDFiscal,
                    Serie = item.Serie,
                    Folio = item.Folio,
                    EsUnicaPPD = item.EsUnicaPPD,
                    EsCompletaPUE = item.EsCompletaPUE,
                    FechaEmision = item.FechaEmision,
                    FechaTimbrado = item.FechaTimbrado,
                    RFCEmisor = item.RFCEmisor,
                    NombreEmisor = item.NombreEmisor,
                    RFCReceptor = item.RFCReceptor,
                    NombreReceptor = item.NombreReceptor,
                    RFCACuentaTerceros = item.RFCACuentaTerceros,
                    NombreACuentaTerceros = item.NombreACuentaTerceros,
                    SubTotal = item.SubTotal,
                    Descuento = item.Descuento,
                    Total = item.Total,
                    Sello = item.Sello,
                    TFDOrigenDocumento = item.TFDOrigenDocumento,
                    TFDFechaTimbrado = item.TFDFechaTimbrado,
                    TFDSelloDigital = item.TFDSelloDigital,
                    TFDVersion = item.TFDVersion,
                    DomFiscalEmisor = item.DomFiscalEmisor,
                    Moneda = item.Moneda,
                    TipoCambio = item.TipoCambio,
                    Complementos = item.Complementos,
                    Impuestos = item.Impuestos,
                    Version = item.Version,

                    IdDocumento = item.IdDocumento,
                    MetodoPago = item.MetodoPago,
                    FormaPago = item.FormaPago,
                    MetodoEnvio = item.MetodoEnvio,
                    NumeroPedimentoAduana = item.NumeroPedimentoAduana,
                    Confirmacion = item.Confirmacion,

                    UsoCFDI = item.UsoCFDI,
                    RegimenFiscalEmisor = item.RegimenFiscalEmisor,
                    RegimenFiscalReceptor = item.RegimenFiscalReceptor,
                    DomFiscalReceptor = item.DomFiscalReceptor,

                    NoCertificado = item.NoCertificado,
                    CertEmisor = item.CertEmisor,
                    CertSAT = item.CertSAT,

                    Estado = item.Estado,
                    TipoComprobante = item.TipoComprobante,
                    TipoCambioPagos = item.TipoCambioPagos,
                    EsCancelable = item.EsCancelable,
                    FechaCancelacion = item.FechaCancelacion,
                    EstatusSAT = item.EstatusSAT,
                    DevEfecto = item.DevEfecto,

                    FechaCert = item.FechaCert,
                    CadenaOriginal = item.CadenaOriginal,
                    XMLContent = item.XMLContent,
                    fecingreso = item.fecingreso,
                    updated_at = timestamp,
                    vigente = item.vigente,
                    archivo = item.archivo,
                    edoDescarga = item.edoDescarga,
                    idDescarga = item.idDescarga
                });
        }
        
        var now = DateTime.UtcNow;
        // The transaction wraps only the package counter update, not the inserts above.
        using var tx = conn.BeginTransaction();
        try
        {
            // ADD grows by the batch size, items.Count. Rows skipped by OR IGNORE are still
            // counted. For example, 500 items with 20 ignored still add 500.
            var inserted = await conn.ExecuteAsync(
                """
                UPDATE DownloadPackages
                SET ADD = ADD + @Add, ultimaActualizacion = @Now
                WHERE Id = @Id
                """,
                new { Id = downloadGuid, Add = items.Count, Now = now },
                transaction: tx);

            tx.Commit();
            return inserted;
        }
        catch
        {
            // A failure during rollback is swallowed so that the original exception is the one
            // rethrown.
            try { tx.Rollback(); } catch { }
            throw;
        }
    }
}
