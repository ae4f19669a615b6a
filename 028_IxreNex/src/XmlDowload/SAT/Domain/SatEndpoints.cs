/*
 * Holds the URL and action string for each of four services (authentication, request, verification
 * and download), set once by the constructor and exposed only through read-only properties, so an
 * instance cannot change after creation. SatTokenProvider reads just the authentication pair when
 * it builds its SatAuthentication call.
 */
namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// URLs de los endpoints del SAT para la descarga masiva.
    /// Encapsula la configuración de los WebServices de autenticación, solicitud,
    /// verificación y descarga.
    /// </summary>
    public sealed class SatEndpoints
    {
        /// <summary>
        /// Each service has a URL field followed by its action field, and callers pass the two
        /// together, as the token provider does with UrlAutentica and UrlAutenticaAction.
        /// </summary>
        private readonly string _urlAutentica;
        private readonly string _urlAutenticaAction;
        private readonly string _urlSolicitud;
        private readonly string _urlSolicitudAction;
        private readonly string _urlVerificarSolicitud;
        private readonly string _urlVerificarSolicitudAction;
        private readonly string _urlDescargarSolicitud;
        private readonly string _urlDescargarSolicitudAction;

        public string UrlAutentica => _urlAutentica;
        public string UrlAutenticaAction => _urlAutenticaAction;
        public string UrlSolicitud => _urlSolicitud;
        public string UrlSolicitudAction => _urlSolicitudAction;
        public string UrlVerificarSolicitud => _urlVerificarSolicitud;
        public string UrlVerificarSolicitudAction => _urlVerificarSolicitudAction;
        public string UrlDescargarSolicitud => _urlDescargarSolicitud;
        public string UrlDescargarSolicitudAction => _urlDescargarSolicitudAction;

        /// <summary>
        /// Constructor con parámetros explícitos.
        /// </summary>
        public SatEndpoints(
            string urlAutentica, string urlAutenticaAction,
            string urlSolicitud, string urlSolicitudAction,
            string urlVerificarSolicitud, string urlVerificarSolicitudAction,
            string urlDescargarSolicitud, string urlDescargarSolicitudAction)
        {
            // Arguments are stored as given, with no null or format check, so a null or empty
            // value only shows up when a caller uses it.
            _urlAutentica = urlAutentica;
            _urlAutenticaAction = urlAutenticaAction;
            _urlSolicitud = urlSolicitud;
            _urlSolicitudAction = urlSolicitudAction;
            _urlVerificarSolicitud = urlVerificarSolicitud;
            _urlVerificarSolicitudAction = urlVerificarSolicitudAction;
            _urlDescargarSolicitud = urlDescargarSolicitud;
            _urlDescargarSolicitudAction = urlDescargarSolicitudAction;
        }
    }
}
