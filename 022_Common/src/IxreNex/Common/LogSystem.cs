using System;
using IxreNex.Models.Enums;

namespace IxreNex.Common
{
    /// <summary>
    /// Bitácora de consola del servicio: una línea por mensaje con su origen; los errores en rojo.
    /// </summary>
    public sealed class LogSystem
    {
        private static readonly Lazy<LogSystem> _instance = new Lazy<LogSystem>(() => new LogSystem());

        public static LogSystem Instance => _instance.Value;

        private LogSystem() { }

        public void Logger(string source, string message, LogType type = LogType.Info)
        {
            var color = type == LogType.Error ? ConsoleColor.Red
                      : type == LogType.Warning ? ConsoleColor.Yellow
                      : ConsoleColor.Gray;
            Colored.WriteLine(source, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{type}] {message}", color);
        }
    }
}
