/*
 * Maps integer error codes to fixed Spanish user messages, built once when the type is first used,
 * and falls back to a generic message for any unknown code.
 */
using System.Collections.Generic;

namespace IxreNex.Logger
{
    public static class ErrorList
    {
        private static readonly Dictionary<int, string> ErrorCodeDic;

        static ErrorList()
        {
            // Both keys come from external calls; if they return equal values, the initializer
            // throws and type initialization fails.
            ErrorCodeDic = new Dictionary<int, string>()
            {
                { NativeKey056.Resolve(1654687089), "<br>No existe almacenada una última carga al ADD." },
                { laqfajaig.wxeacymuk(-1240636312), "<br>No se puede cargar los documentos al ADD por qué no se ha seleccionado una empresa" }
            };
        }

        /// <summary>
        /// Listado de errores personalizados.
        /// </summary>
        /// <param name="code">Código del error personalizado.</param>
        public static string GetError(int code)
        {
            if (ErrorCodeDic.ContainsKey(code))
            {
                return ErrorCodeDic[code];
            }
            return "Error no controlado.";
        }
    }
}
