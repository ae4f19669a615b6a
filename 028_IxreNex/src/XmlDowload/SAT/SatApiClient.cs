using SW.Tools.Services.Sign;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;
using SyvaTec.Common;
using IxreNex.XmlDowload.SAT.Domain;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDowload.SAT.WS;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Common.Security;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage;

namespace IxreNex.XmlDowload.SAT
{
    /// <summary>
    /// Cliente para la API del SAT
    /// </summary>
    internal class SatApiClient
    {
        internal static string urlAutentica = "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/Autenticacion/Autenticacion.svc";
        internal static string urlAutenticaAction = "http://DescargaMasivaTerceros.gob.mx/IAutenticacion/Autentica";

        internal static string urlSolicitud = "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/SolicitaDescargaService.svc";
        internal static string urlSolicitudAction = "http://DescargaMasivaTerceros.sat.gob.mx/ISolicitaDescargaService/SolicitaDescarga";

        internal static string urlVerificarSolicitud = "https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/VerificaSolicitudDescargaService.svc";
        internal static string urlVerificarSolicitudAction = "http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescarga";

        internal static string urlDescargarSolicitud = "https://cfdidescargamasiva.clouda.sat.gob.mx/DescargaMasivaService.svc";
        internal static string urlDescargarSolicitudAction = "http://DescargaMasivaTerceros.sat.gob.mx/IDescargaMasivaTercerosService/Descargar";

        private readonly SatEndpoints _endpoints;

        byte[] _pfx;
        string _password;
        string _rfc;
        X509Certificate2 _certifcate;
        string _autorization;

        // ── Token cache ───────────────────────────────────────────────────
        // El token se considera vigente por 5 min. Cachear evita autenticarse
        // de nuevo en cada llamada sucesiva.
        private string _token;
        private DateTime _tokenExpiresUtc = DateTime.MinValue;
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(5);
        // Margen de seguridad para evitar usar tokens a punto de expirar.
        private static readonly TimeSpan TokenSafetyMargin = TimeSpan.FromSeconds(30);


        public SatApiClient(string certb64, string keyb64, string password, string rfc, IImpersonationService _impersonator)
        {
            _password = password;
            _rfc = rfc;
            _endpoints = new Domain.SatEndpoints(urlAutentica, urlAutenticaAction, urlSolicitud, urlSolicitudAction, urlVerificarSolicitud, urlVerificarSolicitudAction, urlDescargarSolicitud, urlDescargarSolicitudAction);

            byte[] bytesCer = null;
            byte[] bytesKey = null;
            // Only the file reads run under the impersonated identity; building the PFX afterwards
            // needs no file access.
            _impersonator.Ejecutar(() =>
            {
                bytesCer = FileAndFielExtensions.ReadAllBytes(certb64);
                bytesKey = FileAndFielExtensions.ReadAllBytes(keyb64);
            });

            // The certificate and key are joined into a PFX protected with the same password,
            // which is later needed to open it again.
            _pfx = Sign.CrearPFX(bytesCer, bytesKey, password);

        }

        /// <summary>
        /// Consume el WS de autenticación del SAT y aplica un componente firmador basado en el certificado proporcionado
        /// </summary>
        /// <returns>Token de autenticación</returns>
        internal async Task<string> GetSatToken()
        {
            try
            {
                // ── Cache hit: reutiliza token si sigue vigente ──────────
                if (_token != null && DateTime.UtcNow < _tokenExpiresUtc - TokenSafetyMargin)
                    return _token;

                // ── Cache miss: autenticar en SAT y poblar cache ─────────
                if (_certifcate == null)
                {
                    _certifcate = ObtenerX509Certificado();
                }

                // Local time is used only to measure elapsed milliseconds for the log.
                var inicio = DateTime.Now;

                var request = new SatAuthentication(_endpoints.UrlAutentica, _endpoints.UrlAutenticaAction);
                request.Generate(_certifcate);
                var result = await request.Send(null);

                var elapsed = (DateTime.Now - inicio).TotalMilliseconds;
                if (result.IsOk())
                {
                    _token = result.Valor;
                    // The authorization header is rebuilt only here, from the URL-decoded token in
                    // WRAP form, and every later Send reuses it until the next authentication.
                    _autorization = $"WRAP access_token=\"{HttpUtility.UrlDecode(_token)}\"";
                    // Expiry is computed locally from TokenLifetime at the moment the answer
                    // arrives, not taken from the response.
                    _tokenExpiresUtc = DateTime.UtcNow.Add(TokenLifetime);

                    if (WorkerLogger.Instance.IsEnabled("WSSAT"))
                        WorkerLogger.Instance.WsSat(WorkerLogLevel.WSSAT, _rfc, "0",
                            $"TOKEN_AUTH_OK | Elapsed:{elapsed:F0}ms | TTL:{TokenLifetime.TotalSeconds:F0}s");
                    return _token;
                }
                else
                {
                    if (WorkerLogger.Instance.IsEnabled("WSSAT"))
                        WorkerLogger.Instance.WsSat(WorkerLogLevel.ERROR, _rfc, "0",
                            $"TOKEN_AUTH_FAIL | Elapsed:{elapsed:F0}ms | Codigo:{(int)result.CodigoEstatus} | Mensaje:{result.Mensaje}");
                    // The status code is sent as its number in text form so callers can branch on
                    // it.
                    throw new CustomException($"{(int)result.CodigoEstatus}",
                        $"Problema al autenticarse en Servicio SAT. {result.CodigoEstatus} - {result.Mensaje}");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Consume el WS de solicitud de descarga de CFDIs emitidos o recibidos y regresa la respuesta
        /// </summary>
        /// <param name="request">Solicitud de descarga (Emitidos, Recibidos)</param>
        /// <returns>Respuesta de la solicitud</returns>
        internal async Task<string> PostRequest(ClieDownloadRequest request)
        {
            try
            {
                // The SOAP action is the base action with "Emitidos" or "Recibidos" appended; any
                // type other than Issued goes to "Recibidos".
                string soapAction = _endpoints.UrlSolicitudAction + (request.Type == RequestType.Issued ? "Emitidos" : "Recibidos");

                // The token result is discarded because GetSatToken loads _certifcate and refreshes
                // _autorization as a side effect; this must run before Generate signs with the
                // certificate and before Send so the header is current.
                _ = await GetSatToken();

                var srequest = new SatRequest(_endpoints.UrlSolicitud, soapAction);
                // Dates are sent as date only in yyyy-MM-dd, so the time part of StartDate and
                // EndDate is dropped.
                srequest.Generate(_certifcate, request.RFC, request.StartDate.ToString("yyyy-MM-dd"), request.EndDate.ToString("yyyy-MM-dd"), request.Type, request.DownloadType, request.DocumentStatus);

                var response = await srequest.Send(_autorization);

                if (!response.IsOk())
                {

                    Console.WriteLine(string.Format("{0:HH:mm:ss} [WSSAT] RFC:{1} - {2} Código:{3} ERROR: {4}", DateTime.Now, request.RFC, request.DownloadType, response.CodigoEstatus, response.Mensaje));

                    // The same numeric code format as authentication failures is used, with the
                    // SAT message as the text.
                    throw new CustomException($"{(int)response.CodigoEstatus}", response.Mensaje);
                }

                return response.Valor;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Consume el WS de verificación de solicitud (id de descarga previa).
        /// </summary>
        /// <param name="requestId">Id de Descarga de la solicitud efectuada previamente</param>
        /// <returns>Entidad que representa el resultado de verificar la solicitud</returns>
        internal async Task<VerifySatResponse> GetRequest(string requestId)
        {
            try
            {
                var request = new SatVerifyRequest(_endpoints.UrlVerificarSolicitud, _endpoints.UrlVerificarSolicitudAction);
                // Uses _certifcate and _autorization as last set by GetSatToken, so a token must
                // have been obtained earlier; the token is not refreshed here.
                request.Generate(_certifcate, _rfc, requestId);
                var response = await request.Send(_autorization);

                return response;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Consume el WS de Descarga de un paquete resultado de la solicitud de descarga previa y regresa un xml
        /// </summary>
        /// <param name="packageId">Id del paquete a recuperar como resultado de la solicitud de descarga previa</param>
        /// <returns>XML que representa el resultado de descargar el paquete</returns>
        internal async Task<string> GetPackage(string packageId)
        {
            try
            {
                SatDownloadRequest request = new SatDownloadRequest(_endpoints.UrlDescargarSolicitud, _endpoints.UrlDescargarSolicitudAction);
                // Like the verification call, this relies on the certificate and header from the
                // last GetSatToken and does not renew the token.
                request.Generate(_certifcate, _rfc, packageId);
                var result = await request.Send(_autorization);

                if (!result.IsOk())
                {
                    // Download failures carry the numeric SAT status code in the same way as the
                    // other calls.
                    throw new CustomException($"{(int)result.CodigoEstatus}", $"Problema al Descargar Solicitud de Descarga a SAT. {result.CodigoEstatus} - {result.Mensaje}");
                }
                return result.Valor;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        internal string PackageToString(string descargaResponse)
        {
            try
            {
                // The package arrives as a base64-encoded zip; invalid base64 throws
                // FormatException before any zip work.
                byte[] byteArray = Convert.FromBase64String(descargaResponse);

                StringBuilder mensaje = new StringBuilder();

                using (MemoryStream memoryStream = new MemoryStream(byteArray))
                {
                    // leaveOpen only affects the zip; the outer using still disposes the memory
                    // stream.
                    using (ZipArchive archive = new ZipArchive(memoryStream, ZipArchiveMode.Read, true))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Extraer el XML como string
                            using (StreamReader reader = new StreamReader(entry.Open()))
                            {
                                // Entry contents are concatenated with no separator, so several
                                // XML documents become one string; an empty zip gives an empty
                                // string.
                                mensaje.Append(reader.ReadToEnd());
                            }
                        }

                        return mensaje.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Extrae en memoria todas las entradas del ZIP original descargado desde el SAT.
        /// No escribe a disco.
        /// </summary>
        /// <param name="base64Zip">Paquete zip en base64 tal como lo retorna el SAT.</param>
        /// <returns>
        /// Lista de tuplas <c>(FileName, Content)</c> correspondientes
        /// a cada entrada dentro del zip.
        /// </returns>
        internal List<(string FileName, string Content)> ExtractCfdiPackages(string base64Zip)
        {
            // Everything is decoded and held in memory: the zip bytes and every extracted text at
            // once.
            byte[] byteArray = Convert.FromBase64String(base64Zip);
            var result = new List<(string, string)>();

            using (var memoryStream = new MemoryStream(byteArray))
            using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // StreamReader uses UTF-8 unless a byte order mark says otherwise.
                    using (var reader = new StreamReader(entry.Open()))
                    {
                        // entry.Name drops any folder path, so two entries with the same file name
                        // in different folders both appear with that name; folder entries give an
                        // empty name and empty content.
                        result.Add((entry.Name, reader.ReadToEnd()));
                    }
                }
            }

            return result;
        }

        private X509Certificate2 ObtenerX509Certificado()
        {
            // MachineKeySet keeps the private key in the machine key store instead of the user
            // profile, which matters when running without a loaded profile.
            return new X509Certificate2(_pfx, _password, X509KeyStorageFlags.MachineKeySet);

        }
    }


}
