using System;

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
    }
}
