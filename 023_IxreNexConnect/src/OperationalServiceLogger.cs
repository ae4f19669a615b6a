using System;
using Newtonsoft.Json;

namespace IxreNex.Connect
{
    /// <summary>
    /// Bitácora de operación de los hubs: una línea por evento con su origen, el mensaje y los
    /// datos adicionales en JSON; los errores también van a la bitácora de excepciones.
    /// </summary>
    public static class OperationalServiceLogger
    {
        public static void Info(string source, string message, object additionalData = null)
        {
            Console.WriteLine(Format("INFO", source, message, additionalData));
        }

        public static void Error(string source, string message, object additionalData = null)
        {
            var line = Format("ERROR", source, message, additionalData);
            Console.Error.WriteLine(line);
            IxreNex.Common.ExceptionManager.ManageException(new Exception(line), source, "");
        }

        private static string Format(string level, string source, string message, object additionalData)
        {
            var data = additionalData == null ? "" : " " + JsonConvert.SerializeObject(additionalData);
            return $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] [{source}] {message}{data}";
        }
    }
}
