namespace IxreNex.DataStorage.Infrastructure
{
    /// <summary>
    /// Constantes globales de configuración para operaciones SQLite.
    /// </summary>
    public static class Configuracion
    {
        /// <summary>
        /// Tamaño de lote por defecto para operaciones masivas (Bulk).
        /// </summary>
        public const int BatchSize = 2000;

        /// <summary>
        /// Número máximo de reintentos para operaciones SQLite.
        /// </summary>
        public const int MaxReintentos = 3;

        /// <summary>
        /// Timeout de operaciones SQLite en milisegundos (20 minutos).
        /// </summary>
        public const int BusyTimeoutMs = 1200000;

        /// <summary>
        /// Tamaño de la cache SQLite en KB (20 MB).
        /// </summary>
        public const int CacheSizeKB = 20000;

        /// <summary>
        /// Página de autochekpoint para WAL (5000 páginas).
        /// </summary>
        public const int WalAutocheckpoint = 5000;
    }
}
