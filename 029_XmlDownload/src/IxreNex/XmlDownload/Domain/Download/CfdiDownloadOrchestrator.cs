/*
 * Tries each configured downloader in list order to fetch one CFDI file, checks the returned
 * bytes, and writes the first acceptable payload to disk. If a valid file is already at the path,
 * it is returned as existing and nothing is downloaded. An invalid file at the path is deleted
 * first. A downloader is skipped when it is unavailable, throws, returns null, reports an expired
 * session or returns invalid content. A limit result, or any attempt to write, ends the loop at
 * once. When every downloader fails, the result is a session failure only if at least one of them
 * reported session expiry.
 */
namespace IxreNex.XmlDownload.Domain.Download;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.XmlDownload.Utilities;

/// <summary>
/// Orquestador que intenta descargar un CFDI con múltiples métodos (downloaders).
/// Para cada archivo, recorre la lista de downloaders en orden y usa el primero que funcione.
/// </summary>
public sealed class CfdiDownloadOrchestrator
{
    /// <summary>
    /// List order is the priority order, because the first downloader that returns valid content
    /// decides the result.
    /// </summary>
    private readonly IReadOnlyList<ICfdiFileDownloader> _downloaders;
    private readonly string _baseUrl;

    public CfdiDownloadOrchestrator(
        IReadOnlyList<ICfdiFileDownloader> downloaders,
        string baseUrl)
    {
        _downloaders = downloaders ?? throw new ArgumentNullException(nameof(downloaders));
        // A null base URL becomes empty, so the full URL is then just the relative URL.
        _baseUrl = baseUrl ?? "";
    }

    /// <summary>
    /// Intenta descargar y guardar un archivo CFDI usando todos los métodos disponibles.
    /// </summary>
    public async Task<CfdiDownloadResult> DownloadAsync(
        string filePath,
        string relativeUrl,
        CancellationToken ct)
    {
        if (string.IsNullOrWhiteSpace(filePath))
            return CfdiDownloadResult.Fallido("Ruta de archivo vacía");

        if (string.IsNullOrWhiteSpace(relativeUrl))
            return CfdiDownloadResult.Fallido("URL de descarga vacía");

        // Verificar si ya existe
        if (CfdiFileValidator.IsValidDownloadedFile(filePath))
            return CfdiDownloadResult.ArchivoExistente(filePath);

        // Limpiar archivo inválido
        if (File.Exists(filePath))
        {
            // A failed delete is ignored, because CfdiFileWriter opens the path with
            // FileMode.Create and overwrites it anyway.
            try { File.Delete(filePath); }
            catch { }
        }

        ct.ThrowIfCancellationRequested();

        var fullUrl = _baseUrl + relativeUrl;
        // Counts every downloader visited, including skipped ones, so the logged index is its
        // 1-based list position; the third entry logs as Downloader[3].
        var attempts = 0;
        var sesionExpirada = false;

        foreach (var downloader in _downloaders)
        {
            attempts++;
            if (!downloader.EstaDisponible)
            {
                IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
                    IxreNex.Common.Logging.WorkerLogLevel.Debug,
                    "", "",
                    $"[DL_ORCH] Downloader[{attempts}] {downloader.GetType().Name} NO disponible → skip");
                continue;
            }
            ct.ThrowIfCancellationRequested();

            byte[]? bytes = null;
            try
            {
                bytes = await downloader.DownloadBytesAsync(fullUrl, ct)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so it stops the whole download instead of being logged
                // and moving on to the next downloader.
                throw;
            }
            catch (Exception ex)
            {
                IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
                    IxreNex.Common.Logging.WorkerLogLevel.Warning,
                    "", "",
                    $"[DL_ORCH] Downloader[{attempts}] {downloader.GetType().Name} EXCEPCIÓN: {ex.GetType().Name}: {ex.Message}");
                continue;
            }

            if (bytes == null)
            {
                IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
                    IxreNex.Common.Logging.WorkerLogLevel.Debug,
                    "", "",
                    $"[DL_ORCH] Downloader[{attempts}] {downloader.GetType().Name} retornó null (sin datos)");
                continue;
            }

            // Validar contenido: detectar sesión expirada o HTML
            var validation = CfdiContentValidator.Validate(bytes);

            // A reached limit returns at once, without trying the remaining downloaders.
            if (validation.LimiteAlcanzado)
            {
                return CfdiDownloadResult.Limite(validation.Mensaje);
            }

            if (validation.SesionExpirada)
            {
                // The flag is kept so that a later failure of another kind still ends in a session
                // result rather than a generic failure.
                sesionExpirada = true;
                IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
                    IxreNex.Common.Logging.WorkerLogLevel.Warning,
                    "", "",
                    $"[DL_ORCH] Downloader[{attempts}] {downloader.GetType().Name} SESION_EXPIRADA (size={bytes.Length}B)");
                continue; // Intentar con el siguiente downloader
            }

            if (!validation.EsContenidoValido)
            {
                // HTML u otro contenido inválido: loggear preview para diagnóstico
                var preview = System.Text.Encoding.UTF8.GetString(
                    bytes,
                    0,
                    Math.Min(bytes.Length, 300));
                // Normalizar whitespace para logging compacto
                preview = preview.Replace("\r", "").Replace("\n", " ");
                // Up to 300 bytes are decoded, CR is removed and LF becomes a space, then the text
                // is cut to 200 characters; a 300-byte page whose text is still over 200
                // characters logs only its first 200.
                if (preview.Length > 200) preview = preview.Substring(0, 200);

                IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
                    IxreNex.Common.Logging.WorkerLogLevel.Warning,
                    "", "",
                    $"[DL_ORCH] Downloader[{attempts}] {downloader.GetType().Name} CONTENIDO_INVALIDO size={bytes.Length}B msg={validation.Mensaje} preview={preview}");
                continue; // HTML u otro → intentar siguiente método
            }

            // ✓ Contenido válido (XML o PDF) → guardar usando CfdiFileWriter async
            var saved = await CfdiFileWriter.WriteAsync(filePath, bytes).ConfigureAwait(false);

            // Even when the writer reports false, a valid file found at the path still counts as
            // success.
            if (saved || CfdiFileValidator.IsValidDownloadedFile(filePath))
            {
                return CfdiDownloadResult.Exitoso(filePath);
            }

            // A failed write returns here without trying the remaining downloaders.
            return CfdiDownloadResult.Fallido("No se pudo escribir el archivo a disco");
        }

        // Todos fallaron
        var urlAcortada = fullUrl.Length > 80 ? fullUrl.Substring(0, 80) : fullUrl;
        // The URL above is cut to 80 characters to keep this log line short.
        IxreNex.Common.Logging.WorkerLogger.Instance.Scraping(
            IxreNex.Common.Logging.WorkerLogLevel.Warning,
            "", "",
            $"[DL_ORCH] TODOS_FALLARON url={urlAcortada} path={filePath} totalDownloaders={_downloaders.Count} sesionExpirada={sesionExpirada}");

        // Session expiry takes precedence over the generic failure message.
        if (sesionExpirada)
            return CfdiDownloadResult.Sesion();

        return CfdiDownloadResult.Fallido("Todos los métodos de descarga fallaron");
    }
}
