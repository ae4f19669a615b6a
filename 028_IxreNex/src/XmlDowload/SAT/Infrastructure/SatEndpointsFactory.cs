/*
 * Builds the SAT endpoint set from the application's appSettings by reading eight keys: a URL and
 * a SOAP action for each of authentication, request, request verification and download.
 */
using System.Configuration;
using IxreNex.XmlDowload.SAT.Domain;

namespace IxreNex.XmlDowload.SAT.Infrastructure
{
    public static class SatEndpointsFactory
    {
        public static SatEndpoints CreateFromAppConfig()
        {
            var s = ConfigurationManager.AppSettings;

            // Argument order must match the SatEndpoints constructor; a missing key reads as null.
            return new SatEndpoints(
                s["SatUrlAutenticacion"],
                s["SatUrlAutenticacionAction"],
                s["SatUrlSolicitud"],
                s["SatUrlSolicitudAction"],
                s["SatUrlVerificarSolicitud"],
                s["SatUrlVerificarSolicitudAction"],
                s["SatUrlDescargarSolicitud"],
                s["SatUrlDescargarSolicitudAction"]);
        }
    }
}
