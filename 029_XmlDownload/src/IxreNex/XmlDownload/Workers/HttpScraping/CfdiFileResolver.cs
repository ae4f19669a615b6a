using System;
using System.IO;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Resuelve rutas de archivos CFDI y valida su existencia/integridad.
    /// </summary>
    public class CfdiFileResolver
    {
        private const string EmitedCFDIFolderPath = "Emitidos";
        private const string ReceivedCFDIFolderPath = "Recibidos";

        /// <summary>
        /// Ruta del XML: {baseDir}\{Emitidos|Recibidos}\{año}\{MM}\{uuid}.xml
        /// </summary>
        public string BuildXmlPath(string baseDirectory, string uuid, DateTime fechaEmision, bool esEmitidos)
        {
            // Issued and received invoices go into separate top-level folders, so the same uuid
            // under each flag gives two different paths.
            string tipoCfdi = esEmitidos ? EmitedCFDIFolderPath : ReceivedCFDIFolderPath;
            string año = fechaEmision.Year.ToString();
            // The month is zero-padded, so March gives "03" and folders sort in calendar order.
            string mes = fechaEmision.Month.ToString("00");

            // The base directory is trimmed first, because stray spaces would otherwise become
            // part of the folder name.
            return Path.Combine(
                Path.Combine(
                    Path.Combine(baseDirectory.Trim(), tipoCfdi),
                    año,
                    mes),
                uuid + ".xml");
        }

        /// <summary>
        /// Ruta del PDF/acuse: misma carpeta que XML, nombre "acusesolcan_{uuid}.pdf"
        /// </summary>
        public string BuildAcusePath(string baseDirectory, string uuid, DateTime fechaEmision, bool esEmitidos)
        {
            // This must stay in step with BuildXmlPath so that the receipt lands next to its XML.
            string tipoCfdi = esEmitidos ? EmitedCFDIFolderPath : ReceivedCFDIFolderPath;
            string año = fechaEmision.Year.ToString();
            string mes = fechaEmision.Month.ToString("00");

            return Path.Combine(
                Path.Combine(
                    Path.Combine(baseDirectory.Trim(), tipoCfdi),
                    año,
                    mes),
                "acusesolcan_" + uuid + ".pdf");
        }

        /// <summary>
        /// Retorna true si el archivo existe y es un archivo descargado válido.
        /// </summary>
        public bool ExistsAndValid(string filePath)
        {
            // An empty or whitespace path counts as not present, so callers can pass unresolved
            // paths without a separate check.
            if (string.IsNullOrWhiteSpace(filePath)) return false;
            if (!File.Exists(filePath)) return false;
            // An existing file is only accepted once the validator passes, so a truncated download
            // is treated as missing.
            return CfdiFileValidator.IsValidDownloadedFile(filePath);
        }

        /// <summary>
        /// Crea el directorio padre del archivo si no existe.
        /// Útil antes de escribir un archivo descargado.
        /// </summary>
        public void EnsureDirectoryExists(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            // GetDirectoryName returns null or empty for a bare file name, and in that case
            // nothing is created.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }
    }
}
