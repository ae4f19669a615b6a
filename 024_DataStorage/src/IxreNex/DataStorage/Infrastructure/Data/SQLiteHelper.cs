using System;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.DataStorage.Infrastructure.Data
{

    /// <summary>
    /// Helper exclusivo para manejo de SQLite.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// Convierte Guid a string SQL (sin llaves).
        /// </summary>
        public static string ToSqlString(this Guid guid)
        {
            // Guid.Empty is stored as NULL, so it never round-trips as an all-zero string. Other
            // values use the lowercase "D" format with hyphens and no braces.
            return guid == Guid.Empty ? null : guid.ToString("D").ToLowerInvariant();
        }

        /// <summary>
        /// Convierte Guid? a string SQL.
        /// </summary>
        public static string ToSqlString(this Guid? guid)
        {
            return guid.HasValue && guid.Value != Guid.Empty 
                ? guid.Value.ToString("D").ToLowerInvariant() 
                : null;
        }

        /// <summary>
        /// Parsea string UUID a Guid; devuelve Guid.Empty si está vacío o inválido.
        /// </summary>
        public static Guid? FromSqlString(string value)
        {
            // Null or empty input gives Guid.Empty, not null, even though the return type is
            // nullable.
            if (string.IsNullOrEmpty(value))
                return Guid.Empty;
            // If parsing fails, g stays Guid.Empty, so invalid text also yields Guid.Empty.
            Guid.TryParse(value, out var g);
            return g;
        }

        /// <summary>
        /// Parsea string UUID a Guid; devuelve defaultValue si está vacío.
        /// </summary>
        public static Guid FromSqlString(string value, Guid defaultValue)
        {
            // Whitespace-only input counts as empty here, unlike the single-argument overload.
            if (string.IsNullOrWhiteSpace(value))
                return defaultValue;

            return Guid.Parse(value); // lanza si es inválido
        }



        /// <summary>
        /// No conversion to UTC is done; the DateTime is written as it stands, without offset or
        /// fractional seconds.
        /// </summary>
        public static string ToSqlString(this DateTime date)
            => date.ToString("yyyy-MM-dd HH:mm:ss");

        public static string ToSqlString(this DateTime? date)
            => date.HasValue ? date.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;

        public static int ToSqlInt(this bool value) => value ? 1 : 0;

        /// <summary>
        /// A null bool maps to a null int, so a NULL in the column stays NULL.
        /// </summary>
        public static int? ToSqlInt(this bool? value) => value.HasValue ? (value.Value ? 1 : 0) : (int?)null;

        /// <summary>
        /// Texto vacío se guarda como NULL, igual que Guid.Empty.
        /// </summary>
        public static string ToSqlString(this string value)
            => string.IsNullOrWhiteSpace(value) ? null : value;

        // ─────────────────────────────────────────────
        // Base única (repositorios que no reciben RFC ni empresa)
        // ─────────────────────────────────────────────

        /// <summary>
        /// Cadena de conexión de la base única. Sin ella los métodos de abajo lanzan
        /// InvalidOperationException; las bases por empresa se abren con SqliteDbFactory.
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Una escritura a la vez sobre la base única.
        /// </summary>
        private static readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);

        private static async Task<SQLiteConnection> OpenAsync()
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
                throw new InvalidOperationException("SQLiteHelper.ConnectionString no está configurada.");

            var conn = new SQLiteConnection(ConnectionString);
            await conn.OpenAsync();
            return conn;
        }

        /// <summary>
        /// Ejecuta una escritura con la conexión abierta, serializada con las demás escrituras.
        /// </summary>
        public static async Task<T> WriteAsync<T>(Func<SQLiteConnection, Task<T>> action)
        {
            await _writeLock.WaitAsync();
            try
            {
                using var conn = await OpenAsync();
                return await action(conn);
            }
            finally
            {
                _writeLock.Release();
            }
        }

        public static Task WriteAsync(Func<SQLiteConnection, Task> action)
            => WriteAsync(async conn => { await action(conn); return 0; });

        public static Task ExecuteSqlAsync(Func<SQLiteConnection, Task> action)
            => WriteAsync(action);

        public static Task ExecuteWithConnectionAsync(Func<SQLiteConnection, Task> action)
            => WriteAsync(action);

        public static Task<T> ExecuteWithConnectionAsync<T>(Func<SQLiteConnection, Task<T>> action)
            => WriteAsync(action);

        /// <summary>
        /// Ejecuta una consulta con su propia conexión, sin esperar a las escrituras.
        /// </summary>
        public static async Task<T> ExecuteSqlGenericAsync_<T>(Func<SQLiteConnection, Task<T>> action)
        {
            using var conn = await OpenAsync();
            return await action(conn);
        }
    }
}
