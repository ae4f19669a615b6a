using System.Configuration;

namespace SyvaTec.Utils
{
    public static class ConfigSettingsUtility
    {
        /// <summary>
        /// Leer un valor double desde appSettings de app.config (tiempos, factores…).
        /// Devuelve <paramref name="defaultValue"/> cuando la clave falta o el valor es
        /// inválido.
        /// </summary>
        public static double GetDoubleValue(string key, double defaultValue = 0)
        {
            // A missing key yields null. Parsing follows the current culture's number format, and
            // a blank or unparsable value returns defaultValue.
            string value = ConfigurationManager.AppSettings[key];
            if (!string.IsNullOrWhiteSpace(value))
            {
                if (double.TryParse(value, out double result))
                    return result;
            }

            return defaultValue;
        }
    }
}
