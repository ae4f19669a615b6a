namespace IxreNex.Models.Download
{
    /// <summary>
    /// Clase utilizada para la validacion de espacio en disco y el numero maximo de documentos para descarga
    /// </summary>
    public class DataValidation
    {
        /// <summary>
        /// Mensaje de error generado.
        /// </summary>
        public string Mensaje { get; set; }

        /// <summary>
        /// Indica que el XML cumple con el formato correcto.
        /// </summary>
        public bool xml { get; set; }

        /// <summary>
        /// Indica que el CFDI cumple con el limite para su descarga.
        /// </summary>
        public bool limit { get; set; }

        /// <summary>
        /// Indica que la sesion no ha expirado.
        /// </summary>
        public bool sesion { get; set; }
    }
}
