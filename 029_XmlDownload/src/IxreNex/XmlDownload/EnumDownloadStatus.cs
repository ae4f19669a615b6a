using System;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Contiene métodos para manejar conversiones de la enum EDownloadStatus.
    /// </summary>
    public static class EnumDownloadStatus
    {
        /// <summary>
        /// Metodo para convertir un String a EDownloadStatus.
        /// </summary>
        /// <param name="Status">Estatus representado por un String. Ej. Completado. </param>
        /// <returns>Devuelve el enum correspondiente al status.</returns>
        public static EDownloadStatus MapStringToEDownload(string Status)
        {
            // Matching is exact and case-sensitive, so "completado" does not match.
            switch (Status)
            {
                case "Completado": return EDownloadStatus.COMPLETADO;
                case "Descargando": return EDownloadStatus.DESCARGANDO;
                case "Cancelado": return EDownloadStatus.CANCELADO;
                // Any other text, including null or empty, throws instead of falling back to a
                // default status.
                default: throw new ArgumentException("Invalid status value");
            }
        }
    }
}
