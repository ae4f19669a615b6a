/*
 * Immutable result of checking downloaded CFDI content. The private constructor sets all four
 * properties once, and the four factory methods are the only way to build one. Valid, daily limit,
 * invalid session and empty each set at most one flag.
 */
namespace IxreNex.XmlDownload.Domain.Download
{
    public sealed class CfdiContentValidation
    {
        public bool EsContenidoValido { get; private set; }
        public bool LimiteAlcanzado { get; private set; }
        public bool SesionExpirada { get; private set; }
        public string Mensaje { get; private set; }

        private CfdiContentValidation(
            bool esValido,
            bool limite,
            bool sesion,
            string mensaje)
        {
            EsContenidoValido = esValido;
            LimiteAlcanzado = limite;
            SesionExpirada = sesion;
            Mensaje = mensaje;
        }

        public static CfdiContentValidation Valido()
            => new CfdiContentValidation(true, false, false, null);

        public static CfdiContentValidation LimiteDiario(string mensaje)
            => new CfdiContentValidation(false, true, false, mensaje);

        public static CfdiContentValidation SesionInvalida()
            => new CfdiContentValidation(false, false, true, null);

        /// <summary>
        /// Empty sets no flag at all, so callers can tell it apart only by all flags being false
        /// and by its fixed message.
        /// </summary>
        public static CfdiContentValidation Vacio()
            => new CfdiContentValidation(false, false, false, "Contenido vacío");
    }
}
