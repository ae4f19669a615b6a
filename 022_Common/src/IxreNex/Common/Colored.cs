using System;

namespace IxreNex.Common
{
    /// <summary>
    /// Escribe una línea en la consola con color, opcionalmente precedida por su origen.
    /// </summary>
    public static class Colored
    {
        private static readonly object _lock = new object();

        public static void WriteLine(string message, ConsoleColor defaultColor = ConsoleColor.Gray)
        {
            lock (_lock)
            {
                var previous = Console.ForegroundColor;
                Console.ForegroundColor = defaultColor;
                Console.WriteLine(message);
                Console.ForegroundColor = previous;
            }
        }

        public static void WriteLine(string source, string message, ConsoleColor color)
        {
            WriteLine($"[{source}] {message}", color);
        }
    }
}
