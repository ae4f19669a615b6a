namespace IxreNex.Models
{
    /// <summary>
    /// Keeps the registered certificate path next to its converted display form and the format that
    /// was detected.
    /// </summary>
    public class PathInfo
    {
        /// <summary>
        /// Ruta original de registro.
        /// </summary>
        public string PathOriginal { get; set; }


        /// <summary>
        /// Ruta que sera convernita al formato GUI:
        ///  CN=NOMBRE DE LA EMPRESA|OU=NUMERO DE SERIE|O=Servicio de Administracion Tributaria-
        ///  Ejemplo en formato de vista:
        ///  NOMBRE DE LA EMPRESA|NUMERO DE SERIE|Servicio de Administracion Tributaria-RFC
        /// </summary>
        public string PathConverted { get; set; }

        /// <summary>
        /// Indica el formato que se detectado.
        /// </summary>
        public PathType Type { get; set; }

        /// <summary>
        /// Depuracion
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The type, original path and converted path are joined with " | " so one line shows
            // all three.
            return $"Tipo: {Type} | Original: {PathOriginal} | Converted: {PathConverted}";
        }
    }
}
