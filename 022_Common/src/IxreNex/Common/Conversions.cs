using System.Globalization;

namespace IxreNex.Common
{
    /// <summary>
    /// Conversiones de texto compartidas por el almacenamiento y la interfaz.
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// Deja un monto como número con punto decimal y dos decimales, sin "$" ni separadores de
        /// miles: "$1,234.5" da "1234.50". Un texto vacío se devuelve igual y uno que no es número,
        /// recortado.
        /// </summary>
        public static string NormalizarMontoToString(string monto)
        {
            if (string.IsNullOrWhiteSpace(monto))
                return monto;

            var limpio = monto.Replace("$", "").Replace(",", "").Trim();

            if (decimal.TryParse(limpio, NumberStyles.Number, CultureInfo.InvariantCulture, out var valor))
                return valor.ToString("0.00", CultureInfo.InvariantCulture);

            return monto.Trim();
        }

        /// <summary>
        /// Convierte el texto a entero; si no es un entero devuelve defaultValue.
        /// </summary>
        public static int ToInt(string value, int defaultValue)
        {
            if (int.TryParse(value, out int result) == false)
            {
                result = defaultValue;
            }

            return result;
        }
    }
}
