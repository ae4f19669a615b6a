namespace IxreNex.DataStorage.Infrastructure.Data.SqlConfig
{
    /// <summary>
    /// Valores de EstatusDescarga (número de ECFDIDownloadStatus en texto) con los que termina la
    /// descarga de un documento.
    /// </summary>
    public static class SATDownloadStatus
    {
        /// <summary>ECFDIDownloadStatus.DESCARGADO</summary>
        public const string Exitosa = "1";

        /// <summary>ECFDIDownloadStatus.CANCELADO</summary>
        public const string Cancelada = "200";
    }
}
