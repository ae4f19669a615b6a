using System;

namespace IxreNex.DataStorage.Infrastructure.Data
{
    /// <summary>
    /// Formas cortas que usa SqliteResiliencePolicy sobre el logger de SqliteDbFactory.
    /// </summary>
    public static class SqliteLoggerExtensions
    {
        public static void Warning(this SqliteDbFactory.ILogger logger, string message)
            => logger.LogWarning(message);

        public static void Debug(this SqliteDbFactory.ILogger logger, string message)
            => logger.LogDebug(message);

        public static void Error(this SqliteDbFactory.ILogger logger, string message, Exception ex)
            => logger.LogError(ex, message);
    }
}
