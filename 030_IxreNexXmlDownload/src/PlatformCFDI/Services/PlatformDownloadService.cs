/*
 * Wraps a platform API client to request CFDI downloads for one RFC, poll their status and fetch
 * the resulting files. PlatformConfiguration must run first: it builds the client and loads the
 * certificate and key files as base64 into fields that every later call reads. Before SendRequest
 * and GetRequestUrls contact the platform, prepareCertificate fetches a public key through GetKey
 * and encrypts the certificate, private key and password with a fresh session key that is wrapped
 * with it. Most failures are logged and turned into null or empty results rather than thrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using IxreNex.XmlDownload.PlatformCFDI.Clients;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Common.Security;
using IxreNex.XmlDownload.PlatformCFDI.Utils;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage;

namespace IxreNex.XmlDownload.PlatformCFDI.Services
{
    public class PlatformDownloadService
    {
        /// <summary>
        /// Required; the constructor rejects null. Used only to read the certificate and key files.
        /// </summary>
        private IImpersonationService _impersonator;
        /// <summary>
        /// Null until PlatformConfiguration runs; every remote call before then throws inside its
        /// try block and ends in that method's fallback result.
        /// </summary>
        private PlatformApiClient _client;
        private CfdiDownloadParameter _parameters;

        /// <summary>
        /// Base64 contents of the certificate and key files; they stay null if
        /// PlatformConfiguration was not called or the matching path was empty.
        /// </summary>
        private string _certb64;
        private string _keyb64;

        private string _urlApi;
        private string _urlCripto;
        /// <summary>
        /// The configuration argument is not checked for null, so a null value fails later when its
        /// members are read.
        /// </summary>
        public PlatformDownloadService(CfdiDownloadParameter configuration, IImpersonationService _impersonator)
        {
            _parameters = configuration;
            this._impersonator = _impersonator ?? throw new ArgumentNullException(nameof(_impersonator));
        }

        /// <summary>
        /// The client is built outside the Ejecutar delegate, and only the file reads go through
        /// the impersonator.
        /// </summary>
        public void PlatformConfiguration(string UrlApi, string UrlCripto)
        {
            _urlApi = UrlApi;
            _urlCripto = UrlCripto;
            _client = new PlatformApiClient(UrlApi, UrlCripto, _parameters.Token);
            _impersonator.Ejecutar(() =>
            {
                if (!string.IsNullOrEmpty(_parameters.PathCert))
                {
                    _certb64 = _parameters.PathCert.LoadFileToB64();
                }

                if (!string.IsNullOrEmpty(_parameters.PathKey))
                {
                    _keyb64 = _parameters.PathKey.LoadFileToB64();
                }
            });
        }

        /// <summary>
        /// Returns the operation ID as a string, or null when the token is invalid, no certificate
        /// request could be built, or any call fails.
        /// </summary>
        public async Task<string> SendRequest(CfdiRequestConfig cfdiRequest)
        {
            try
            {
                var tokenValid = TokenStatus.IsValidToken(_parameters.Token);
                var tokenEmpty = string.IsNullOrEmpty(_parameters.Token);
                // This is awaited before the token result is checked, so GetKey contacts the
                // platform even when the token is already known to be invalid.
                var certRequest = await prepareCertificate();

                if (certRequest == null || !tokenValid)
                {
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warning, _parameters.Rfc, "0",
                        $"[PLAT_DIAG] SendRequest → NULL | certRequest:{(certRequest != null ? "OK" : "NULL")} tokenValid:{tokenValid} tokenPresent:{!tokenEmpty}");
                    return null;
                }

                var request = new ClieDownloadRequest()
                {
                    StartDate = cfdiRequest.StartDate,
                    EndDate = cfdiRequest.EndDate,
                    RFC = _parameters.Rfc
                };
                // The request types come from cfdiRequest.TypeRequest and are not copied into the
                // initializer above.
                request.SetTypesFromRequest(cfdiRequest.TypeRequest);

                // If _client is null, awaiting the null task throws NullReferenceException, which
                // the general catch below turns into null.
                var result = await (_client?.RequestDownloadAsync(certRequest, request, _parameters.Token));
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Success, _parameters.Rfc, "0",
                    $"[PLAT_DIAG] RequestDownloadAsync ← OK OperationID:{result}");
                return result.ToString();
            }
            catch (IxreNex.XmlDownload.PlatformCFDI.Utils.ApiCallException aca)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _parameters.Rfc, "0",
                    $"[PLAT_DIAG] ApiCallException StatusCode:{aca.StatusCode} Message:{aca.Message}");
                // A 401 marks the token through TokenStatus before the exception is passed on.
                // Other codes are passed on with the serialized request as context.
                if (aca.StatusCode == 401)
                {
                    TokenStatus.InvalidateToken(_parameters.Token);
                    ExceptionManager.ManageException(aca, $"Token es inválido para plataforma, se marca como inválido.");
                }
                else
                {
                    ExceptionManager.ManageException(aca, JsonConvert.SerializeObject(cfdiRequest));
                }
                return null;
            }
            catch (Exception ex)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _parameters.Rfc, "0",
                    $"[PLAT_DIAG] Exception {ex.GetType().Name}: {ex.Message}");
                ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(cfdiRequest));
                return null;
            }
        }

        /// <summary>
        /// Any exception, including one from a null _client, yields an empty RequestStatusResult
        /// and is not logged, so callers cannot tell a failure from an empty status.
        /// </summary>
        public async Task<RequestStatusResult> GetRequestStatus(Guid requestId)
        {
            try
            {
                RequestStatusResult result = await (_client?.GetRequestAsync(requestId, _parameters.Token));
                return result;
            }
            catch (Exception ex)
            {
                return new RequestStatusResult();
            }
        }

        /// <summary>
        /// A non-success status returns null without logging. Only thrown exceptions go to
        /// ExceptionManager, with the URL as context.
        /// </summary>
        public async Task<Stream> DownloadFile(string url)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var response = await httpClient.GetAsync(url);

                    if (response.IsSuccessStatusCode)
                    {
                        var fileStream = await response.Content.ReadAsStreamAsync();
                        return fileStream;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, url);
                return null;
            }
        }

        /// <summary>
        /// Builds a new encrypted certificate request on each call. Both lists in the result are
        /// never null: a null result or any exception gives two empty lists.
        /// </summary>
        public async Task<GetAllResult> GetRequestUrls(Guid requestId)
        {
            try
            {
                // A null certRequest is not checked here and is passed to GetAllAsync as is.
                var certRequest = await prepareCertificate();
                GetAllResult result = await (_client?.GetAllAsync(requestId, certRequest, _parameters.Token));

                if (result == null)
                {
                    return new GetAllResult() { MetadataURLs = new List<string>(), CfdiURLs = new List<string>() };
                }

                return new GetAllResult() { MetadataURLs = result.MetadataURLs ?? new List<string>(), CfdiURLs = result.CfdiURLs ?? new List<string>() };
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC:{_parameters.Rfc} - CFDI {requestId}  Error: {ex.Message}");
                ExceptionManager.ManageException(ex, (string.Format($"{requestId}")));
                return new GetAllResult() { MetadataURLs = new List<string>(), CfdiURLs = new List<string>() };
            }
        }

        /// <summary>
        /// Metadata URLs come first, then CFDI URLs. For example, 1 metadata URL and 3 CFDI URLs
        /// give a list of 4 with the metadata URL at index 0.
        /// </summary>
        public async Task<List<string>> GetRequestUrl(Guid requestId)
        {
            var result = await GetRequestUrls(requestId);
            var urls = new List<string>();

            urls.AddRange(result.MetadataURLs);
            urls.AddRange(result.CfdiURLs);
            return urls;
        }

        /// <summary>
        /// Tries to obtain the platform's public key for this RFC and certificate, retrying only
        /// when Descript returns null.
        /// </summary>
        private async Task<KeyResponse> GetKey()
        {
            try
            {
                int maxAttempts = 5;
                int currentAttempt = 0;
                // With maxAttempts at 5 and the counter starting at 0, the condition holds for 0
                // through 5, so there are up to six calls before null is returned.
                while (currentAttempt <= maxAttempts)
                {
                    // An exception here leaves the loop at once through the catch, with no further
                    // attempts.
                    var key = (await _client.GetKey(_parameters.Rfc, _certb64)).Descript();
                    currentAttempt++;

                    if (key != null)
                    {
                        return key;
                    }
                    else
                    {
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC:{_parameters.Rfc}  Cambiando certificado no se puede obtener la llave");
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _parameters.Rfc, "0",
                    $"[PLAT_DIAG] GetKey EXCEPTION: {ex.GetType().Name} - {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Depends on _certb64, _keyb64 and the configured password. If any is null, a conversion
        /// throws and the catch returns null.
        /// </summary>
        private async Task<DecryptCertificateRequest> prepareCertificate()
        {
            var key = await GetKey();

            if (key == null)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _parameters.Rfc, "0",
                    "[PLAT_DIAG] prepareCertificate → NULL (GetKey retornó null)");
                return null;
            }

            try
            {
                var publicKey = KeyConversionMethods.PublicKeyFromBase64(key.Base64Key);
                var cert = Convert.FromBase64String(_certb64);

                var pkey = Convert.FromBase64String(_keyb64);
                var pkeyEncoding = System.Text.Encoding.UTF8.GetBytes(_parameters.Password);

                var encryptorTool = new CryptoUtils();
                // The same 16-byte value is used as the key for all three Encrypt calls. It is
                // then wrapped with the platform public key so the other side can recover it.
                var iv = encryptorTool.GenerateSessionKey(16);

                var certRequest = new DecryptCertificateRequest(
                            encryptedCertificate: encryptorTool.Encrypt(cert, iv),
                            encryptedPrivateKey: encryptorTool.Encrypt(pkey, iv),
                            encryptedPassword: encryptorTool.Encrypt(pkeyEncoding, iv),
                            wrappedDecryptionKey: encryptorTool.WrapKey(iv, publicKey, AsymmetricEncryptionAlgorithm.RsaPkcs1Padding),
                            asymmetricAlgorithm: AsymmetricEncryptionAlgorithm.RsaPkcs1Padding);

                return certRequest;
            }
            catch (Exception ex)
            {
                // Only lengths are logged, never the contents. A null value logs as length 0.
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _parameters.Rfc, "0",
                    $"[PLAT_DIAG] prepareCertificate → EXCEPTION {ex.GetType().Name}: {ex.Message} " +
                    $"| CertB64Len:{_certb64?.Length ?? 0} KeyB64Len:{_keyb64?.Length ?? 0} PublicKeyB64Len:{key?.Base64Key?.Length ?? 0}");
                return null;
            }
        }
    }
}
