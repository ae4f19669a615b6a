using System.IO;

namespace IxreNex.Models.Storage.Descargas
{
    public partial class DownloadReqDocument
    {
        /// <summary>
        /// Archivo XML del comprobante: DirectorioArchivo si ya es el archivo, si no {UUID}.xml en
        /// esa carpeta; vacío mientras no se ha guardado.
        /// </summary>
        public string UrlXml
        {
            get
            {
                if (string.IsNullOrEmpty(DirectorioArchivo))
                {
                    return string.Empty;
                }
                return DirectorioArchivo.EndsWith(".xml", System.StringComparison.OrdinalIgnoreCase)
                    ? DirectorioArchivo
                    : Path.Combine(DirectorioArchivo, Uuid.ToString().ToUpperInvariant() + ".xml");
            }
        }

        /// <summary>
        /// El PDF del comprobante, junto a su XML.
        /// </summary>
        public string UrlPdf => string.IsNullOrEmpty(UrlXml) ? string.Empty : Path.ChangeExtension(UrlXml, ".pdf");
    }
}
