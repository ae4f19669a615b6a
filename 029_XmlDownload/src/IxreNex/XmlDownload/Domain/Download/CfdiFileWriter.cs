namespace IxreNex.XmlDownload.Domain.Download;

using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Utilidad para escribir archivos CFDI a disco de forma segura.
/// </summary>
public static class CfdiFileWriter
{
    /// <summary>
    /// Escribe bytes a disco. Crea directorio intermedio si no existe.
    /// </summary>
    public static async Task<bool> WriteAsync(string filePath, byte[] data)
    {
        // Empty data counts as a failed write, so a zero-byte file is never created here.
        if (string.IsNullOrWhiteSpace(filePath) || data == null || data.Length == 0)
            return false;

        var directory = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            // Creating the directory sits outside the try, so errors from it reach the caller
            // instead of returning false.
            Directory.CreateDirectory(directory);
        }

        try
        {
            // FileMode.Create truncates any existing file, and FileShare.None blocks other readers
            // and writers until the stream closes.
            using (var fileStream = new FileStream(
                filePath,
                FileMode.Create,
                FileAccess.Write,
                FileShare.None,
                bufferSize: 65536,
                useAsync: true))
            {
                await fileStream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
            }

            return true;
        }
        catch (IOException)
        {
            // On an IOException the write counts as failed, since any file at the path
            // may be partial or from an earlier write.
            return false;
        }
    }
}
