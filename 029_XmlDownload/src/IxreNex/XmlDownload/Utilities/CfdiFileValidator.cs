using System.IO;

namespace IxreNex.XmlDownload.Utilities
{
    /// <summary>
    /// Validador de archivos CFDI descargados.
    /// Verifica que el archivo sea un CFDI válido (PDF o XML), no contenido HTML de portal SAT.
    /// </summary>
    public static class CfdiFileValidator
    {
        /// <summary>Tamaño mínimo de un CFDI válido en bytes.</summary>
        private const int MinValidSize = 100;

        /// <summary>Primeros 8 bytes bastan para identificar el tipo de archivo.</summary>
        private const int HeaderSize = 8;

        /// <summary>Magic bytes PDF: %PDF</summary>
        private static readonly byte[] PdfMagic = { 0x25, 0x50, 0x44, 0x46 };

        /// <summary>Magic bytes XML: &lt;?xml</summary>
        private static readonly byte[] XmlMagic = { 0x3C, 0x3F, 0x78, 0x6D }; // <?xm

        /// <summary>Magic bytes UTF-8 BOM: EF BB BF</summary>
        private static readonly byte[] BomUtf8 = { 0xEF, 0xBB, 0xBF };

        /// <summary>Magic bytes para &lt;!doctype html</summary>
        private static readonly byte[] HtmlDoctype =
        {
            0x3C, 0x21, 0x64, 0x6F, 0x63, 0x74, 0x79, 0x70, 0x65
        }; // <!doctype

        private static readonly byte[] HtmlTagLower = { 0x3C, 0x68, 0x74, 0x6D, 0x6C }; // <html
        private static readonly byte[] HtmlTagUpper = { 0x3C, 0x48, 0x54, 0x4D, 0x4C }; // <HTML

        /// <summary>
        /// Valida que un archivo descargado sea un CFDI legítimo (PDF o XML).
        /// Detecta HTML disfrazado de PDF/XML — caso clásico de portal SAT caído.
        /// </summary>
        /// <param name="filePath">Ruta absoluta del archivo a validar</param>
        /// <returns>True si es un CFDI válido; False si está incompleto, vacío o es HTML</returns>
        public static bool IsValidDownloadedFile(string filePath)
        {
            // Never throws: every invalid input, missing file or IO error yields false.
            if (string.IsNullOrWhiteSpace(filePath))
                return false;

            try
            {
                var fileInfo = new FileInfo(filePath);
                // Files under 100 bytes are rejected before any read, so short error bodies never
                // reach the header check.
                if (!fileInfo.Exists || fileInfo.Length < MinValidSize)
                    return false;

                var buffer = new byte[HeaderSize];
                // FileShare.ReadWrite lets the check open a file another process still has open
                // for writing.
                using (var stream = new FileStream(
                    filePath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.ReadWrite))
                {
                    // A single Read may return fewer than 8 bytes even when the file is longer;
                    // that case counts as invalid.
                    var bytesRead = stream.Read(buffer, 0, HeaderSize);
                    if (bytesRead < HeaderSize)
                        return false;
                }

                // PDF: %PDF
                if (StartsWith(buffer, PdfMagic))
                    return true;

                // XML: <?xml
                if (StartsWith(buffer, XmlMagic))
                    return true;

                // CFDI con BOM UTF-8: EF BB BF seguido de '<'
                if (StartsWith(buffer, BomUtf8) && buffer.Length >= 4 && buffer[3] == 0x3C)
                    return true;

                // Rechazar HTML
                if (StartsWith(buffer, HtmlDoctype))
                    return false; // <!doctype — portal SAT caído

                // Uppercase and lowercase tags are separate patterns because StartsWith compares
                // bytes exactly; mixed case such as "<Html" matches neither and falls to the final
                // false.
                if (StartsWith(buffer, HtmlTagLower))
                    return false; // <html

                if (StartsWith(buffer, HtmlTagUpper))
                    return false; // <HTML

                // Magic bytes desconocidos en CFDI real
                return false;
            }
            catch
            {
                // Cualquier error de IO/archivo bloqueado => invalido, no lanzar
                return false;
            }
        }

        /// <summary>
        /// Verifica si un arreglo de bytes comienza con una secuencia específica.
        /// </summary>
        private static bool StartsWith(byte[] data, byte[] prefix)
        {
            // Guards against prefixes longer than the data; with the 8-byte header only the 9-byte
            // doctype pattern trips it, so that check never matches.
            if (data.Length < prefix.Length)
                return false;

            for (var i = 0; i < prefix.Length; i++)
            {
                if (data[i] != prefix[i])
                    return false;
            }

            return true;
        }
    }
}
