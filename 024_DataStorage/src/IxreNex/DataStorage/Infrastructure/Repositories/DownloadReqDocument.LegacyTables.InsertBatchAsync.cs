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

public partial class DownloadReqDocument
{
    /// <summary>
    /// Inserts each item into DownloadDocument one at a time, then adds items.Count to the
    /// package's ADD. The result is the row count of the package UPDATE, 1 or 0, not the number of
    /// documents inserted.
    /// </summary>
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
            // A new command is built and the SQL parsed again for every document.
            using var cmd = new SQLiteCommand(sql, conn);
        
            // Reflection runs on every call, so adding a property with no matching @name in the
            // SQL sends an extra parameter.
            var properties = parameters.GetType().GetProperties();
            foreach (var prop in properties)
            {
                var paramName = "@" + prop.Name;
                var value = prop.GetValue(parameters) ?? DBNull.Value;
                cmd.Parameters.AddWithValue(paramName, value);
            }
        
            // 1 when the row is inserted, 0 when OR IGNORE skips it. The caller does not use this
            // value.
            return cmd.ExecuteNonQuery();
        }
        
        
        // Each document runs as its own command on the shared connection, outside the transaction
        // opened below. A failure midway keeps the rows already inserted.
        foreach (var item in items)
        {
            // Checked before each document. Cancelling midway keeps the rows already inserted and
            // skips the counter update.
            ct.ThrowIfCancellationRequested();

            // DownloadGuid and CompanyGuid come from the method arguments, so every row in the
            // batch gets the same pair.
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
        
        // Taken after all inserts, so ultimaActualizacion can be later than the rows' updated_at.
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
            // 0 when no package has Id equal to downloadGuid. The documents inserted above stay
            // either way.
            return inserted;
        }
        catch
        {
            // A failure during rollback is swallowed so that the original exception is the one
            // rethrown.
            try { tx.Rollback(); } catch { }
            // A bare throw keeps the original stack trace.
            throw;
        }
    }
}
