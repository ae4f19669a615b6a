using System;

namespace IxreNex.DataStorage.Infrastructure.Data
{
    /// <summary>
    /// Lanzada por SqliteResiliencePolicy cuando una operación no termina tras sus reintentos.
    /// </summary>
    public sealed class SqliteResilienceException : Exception
    {
        public SqliteResilienceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
