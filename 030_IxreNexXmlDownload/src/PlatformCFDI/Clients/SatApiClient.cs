/*
 * Wraps the SAT mass-download web services: authenticate, submit a download request, verify it,
 * and download a package. The constructor reads a certificate file and a key file and builds a PFX
 * from them. GetSatToken has to run first, because it loads _certifcate and fills _autorization,
 * and PostRequest, GetRequest and GetPackage only reuse those two fields. Every service call
 * builds a request object from an endpoint URL and an action string, calls Generate, then Send.
 * Failed responses throw CustomException with the SAT status code, except in GetRequest. The
 * downloaded Base64 ZIP text is unpacked in memory by PackageToString or ExtractCfdiPackages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using SW.Tools.Services.Sign;
using IxreNex.Common;
using IxreNex.Models.Platforma;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDowload.SAT.WS;

namespace IxreNex.XmlDownload.PlatformCFDI.Clients
{
    class SatApiClient
    {
        #region Fields
        /// <summary>
        /// Each service is a pair of fields, an endpoint URL and an action string, and both are
        /// passed together to that service's request builder.
        /// </summary>
        internal static string urlAutentica = @"https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/Autenticacion/Autenticacion.svc";
        internal static string urlAutenticaAction = @"http://DescargaMasivaTerceros.gob.mx/IAutenticacion/Autentica";

        internal static string urlSolicitud = @"https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/SolicitaDescargaService.svc";
        internal static string urlSolicitudAction = @"http://DescargaMasivaTerceros.sat.gob.mx/ISolicitaDescargaService/SolicitaDescarga";

        internal static string urlVerificarSolicitud = @"https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/VerificaSolicitudDescargaService.svc";
        internal static string urlVerificarSolicitudAction = @"http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescarga";

        internal static string urlDescargarSolicitud = @"https://cfdidescargamasiva.clouda.sat.gob.mx/DescargaMasivaService.svc";
        internal static string urlDescargarSolicitudAction = @"http://DescargaMasivaTerceros.sat.gob.mx/IDescargaMasivaTercerosService/Descargar";

        /// <summary>
        /// Built once in the constructor; _certifcate is loaded from these bytes later, inside
        /// GetSatToken.
        /// </summary>
        private byte[] _pfx;
        private string _password;
        private string _rfc;
        private X509Certificate2 _certifcate;

        /// <summary>
        /// Stays null until GetSatToken succeeds, so the other service calls send a null
        /// authorization if they run first.
        /// </summary>
        private string _autorization;
        private string _token;
        #endregion

        #region Constructores

        /// <summary>
        /// certb64 and keyb64 are used as file paths and read as raw bytes. The same password
        /// builds the PFX here and opens it again in ObtenerX509Certificado.
        /// </summary>
        public SatApiClient(string certb64, string keyb64, string password, string rfc)
        {
            _password = password;
            _rfc = rfc;

            byte[] cer = File.ReadAllBytes(certb64);
            byte[] key = File.ReadAllBytes(keyb64);

            _pfx = Sign.CrearPFX(cer, key, password);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the raw token and also stores the header string that the later calls send.
        /// </summary>
        internal async Task<string> GetSatToken()
        {
            // A cached certificate that still verifies is reused; the short-lived token is
            // requested again on every call.
            if (_certifcate == null || !_certifcate.Verify())
            {
                _certifcate = ObtenerX509Certificado();
            }

            var client = new SatAuthentication(urlAutentica, urlAutenticaAction);
            client.Generate(_certifcate);

            var response = await client.Send(null);

            if (response.IsOk())
            {
                _token = response.Valor;
                // The header holds the URL-decoded token, while _token keeps the value exactly as
                // returned; for example, a token containing %3D ends up with = in the header.
                _autorization = $"WRAP access_token=\"{System.Web.HttpUtility.UrlDecode(_token)}\"";

                return _token;
            }
            else
            {
                // On failure _token and _autorization keep whatever values they had before, so
                // later calls may still send an older header.
                throw new SyvaTec.Utils.CustomException(
                    code: $"{response.CodigoEstatus}",
                    message: $"Problema al autenticarse en Servicio SAT. {response.CodigoEstatus} - {response.Mensaje}");
            }
        }

        internal async Task<string> PostRequest(DownloadRequest request)
        {
            var action = string.Empty;
            // Emitidos appends "Emitidos" to the action. Any other Type value, including Nothing,
            // appends "Recibidos".
            action = urlSolicitudAction + (request.Type == RequestTypeEnum.Emitidos ? "Emitidos" : "Recibidos");

            var client = new SatRequest(urlSolicitud, action);
            // Only the date part is sent, so the time of day in StartDate and EndDate is dropped.
            // The RFC comes from the request, not from _rfc.
            client.Generate(
                _certifcate,
                request.RFC,
                request.StartDate.ToString("yyyy-MM-dd"),
                request.EndDate.ToString("yyyy-MM-dd"),
                request.Type,
                request.DownloadType,
                documentStatus: request.DocumentStatus);

            var response = await client.Send(_autorization);

            if (!response.IsOk())
            {
                throw new SyvaTec.Utils.CustomException(
                    code: $"{response.CodigoEstatus}",
                    message: $"Problema en Solicitud de Descarga a SAT. {response.CodigoEstatus} - {response.Mensaje}");
            }

            return response.Valor;
        }

        /// <summary>
        /// No IsOk check here: a failed verification comes back as a normal result, and the caller
        /// has to inspect it.
        /// </summary>
        internal async Task<VerifySatResponse> GetRequest(string requestId)
        {
            var client = new SatVerifyRequest(urlVerificarSolicitud, urlVerificarSolicitudAction);
            client.Generate(_certifcate, _rfc, requestId);

            var response = await client.Send(_autorization);

            return response;
        }

        /// <summary>
        /// Uses _rfc from the constructor, and returns Valor unchanged for the unzip methods below,
        /// which take Base64 text.
        /// </summary>
        internal async Task<string> GetPackage(string packageId)
        {
            var client = new SatDownloadRequest(urlDescargarSolicitud, urlDescargarSolicitudAction);
            client.Generate(_certifcate, _rfc, packageId);

            var response = await client.Send(_autorization);

            if (!response.IsOk())
            {
                throw new SyvaTec.Utils.CustomException(
                    code: $"{response.CodigoEstatus}",
                    message: $"Problema al Descargar Solicitud de Descarga a SAT. {response.CodigoEstatus} - {response.Mensaje}");
            }

            return response.Valor;
        }

        /// <summary>
        /// Joins the text of every entry in archive order with no separator, so file boundaries are
        /// lost. An empty archive returns an empty string, and invalid Base64 throws
        /// FormatException.
        /// </summary>
        internal string PackageToString(string descargaResponse)
        {
            var bytes = Convert.FromBase64String(descargaResponse);

            var sb = new StringBuilder();
            using (var stream = new MemoryStream(bytes))
            {
                // leaveOpen is true, but the outer using disposes the MemoryStream anyway.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
                {
                    foreach (var entry in archive.Entries)
                    {
                        using (StreamReader reader = new StreamReader(entry.Open()))
                        {
                            sb.Append(reader.ReadToEnd());
                        }
                    }

                    return sb.ToString();

                }
            }
        }

        /// <summary>
        /// Extrae en memoria todas las entradas del ZIP descargado del SAT, sin escribir a disco:
        /// una tupla (FileName, Content) por entrada.
        /// </summary>
        internal List<(string FileName, string Content)> ExtractCfdiPackages(string base64Zip)
        {
            // Throws FormatException for invalid Base64, and InvalidDataException if the bytes are
            // not a ZIP archive.
            byte[] byteArray = Convert.FromBase64String(base64Zip);
            var result = new List<(string, string)>();

            using (var memoryStream = new MemoryStream(byteArray))
            using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    using (var reader = new StreamReader(entry.Open()))
                    {
                        // entry.Name excludes folder paths, so two entries with the same file name
                        // in different folders produce duplicate FileName values.
                        result.Add((entry.Name, reader.ReadToEnd()));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// MachineKeySet puts the private key in the machine key store rather than the user
        /// profile, which can need extra permissions.
        /// </summary>
        private X509Certificate2 ObtenerX509Certificado()
        {
            return
                new X509Certificate2(_pfx, _password, X509KeyStorageFlags.MachineKeySet);
        }
        #endregion
    }
}
