/*
 * Calls a remote platform's API over two HTTP hosts: a security host that returns master keys, and
 * a download host that submits download requests, polls their status and lists their results. The
 * Guid from RequestDownloadAsync is the ID that GetRequestAsync and GetAllAsync take.
 * Download-host calls use the stored token when no authorization is passed; the master-key call
 * does not. Non-success HTTP responses are thrown as ApiCallException with the response body and
 * status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common.Logging;
using IxreNex.Models.Platforma;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.XmlDownload.PlatformCFDI.Utils;

namespace IxreNex.XmlDownload.PlatformCFDI.Clients
{
    class PlatformApiClient
    {
        HttpClientCaller _apiDownload;
        HttpClientCaller _apiSecurity;
        private readonly string AuthorizationToken;
        private CfdiRequestConfig _config;

        public PlatformApiClient()
        {

            // Adds TLS 1.2 to the process-wide ServicePointManager protocols with OR, so protocols
            // already enabled stay on for every connection in the process.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the TLS setting is applied before either host
        /// client exists.
        /// </summary>
        public PlatformApiClient(string apiDownloadHost, string apiSecHost, string authorizationToken) : this()
        {
            _apiDownload = new HttpClientCaller(apiDownloadHost);

            _apiSecurity = new HttpClientCaller(apiSecHost);

            AuthorizationToken = authorizationToken;

        }

        public async Task<KeyResponse> GetMasterKeyAsync(MasterKeyType keyType, string authorization = null)
        {
            // Sends the authorization argument as given, even when null, and never falls back to
            // AuthorizationToken. The enum member's name becomes the last path segment.
            HttpResponseMessage response = await _apiSecurity.GetAsync($"api/Secrets/MasterKeys/{keyType.ToString()}", authorization, null);
            var result = await response.Content.ReadAsStringAsync();
            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, "CRYPTO", "0",
                $"[PLAT_DIAG] GetMasterKey HTTP {(int)response.StatusCode} | KeyType:{keyType} | BodyLen:{result?.Length ?? 0}");
            // The status and body length are logged before this check, so failed calls are logged
            // too.
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(result, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<KeyResponse>(result);
        }

        public async Task<Guid> RequestDownloadAsync(DecryptCertificateRequest decryptCertificate, ClieDownloadRequest request, string authorization = null)
        {
            string r;
            // An ApiCallException is rethrown as is. Any other exception, such as a transport
            // failure, is logged as HTTP_EXCEPTION and then rethrown unchanged, so callers always
            // see the original exception.
            try
            {
                // Certificate data travels as HTTP headers, while the request object is passed as
                // the body.
                var headerValues = decryptCertificate.ToHttpHeaders();

                HttpResponseMessage response = await _apiDownload.PostAsync(REQUESTDOWNLOAD_ENDPOINT, request, authorization ?? AuthorizationToken, headerValues);
                r = await response.Content.ReadAsStringAsync();
                // [PLAT_HTTP_DIAG] Log completo: URL + status + body (truncado a 2000 chars)
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, request.RFC ?? "?", "0",
                    $"[PLAT_HTTP] {(int)response.StatusCode} {response.StatusCode} | URL:{REQUESTDOWNLOAD_ENDPOINT} | Body:{(r != null && r.Length > 2000 ? r.Substring(0, 2000) : r)}");
                if (!response.IsSuccessStatusCode)
                    throw new ApiCallException(r, (int)response.StatusCode);
            }
            catch (ApiCallException) { throw; }
            catch (Exception ex)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, request.RFC ?? "?", "0", "[PLAT_DIAG] HTTP_EXCEPTION " + ex.GetType().Name + ": " + ex.Message);
                throw;
            }

            // Runs only after a success status. Only OperationID is kept from the parsed response.
            return JsonConvert.DeserializeObject<DownloadResponse>(r).OperationID;
        }

        const string REQUESTDOWNLOAD_ENDPOINT = "api/MassiveDownload/Request";
        /// <summary>
        /// Status polling uses the ISVDownload path, while request and listing use MassiveDownload.
        /// </summary>
        const string REQUEDOWNLOADSTATUS_ENDPOINT = "api/ISVDownload/GetStatus/";
        const string REQUESTDOWNLOADSURIS_ENDPOINT = "api/MassiveDownload/GetAll/";
        public async Task<RequestStatusResult> GetRequestAsync(Guid requestID, string authorization = null)
        {
            // The endpoint takes a list of IDs, so the single ID is wrapped in a one-item list.
            var request = new RequestStatus
            {
                RequestIds = new List<Guid> { requestID }
            };

            HttpResponseMessage response = await _apiDownload.PostAsync(REQUEDOWNLOADSTATUS_ENDPOINT, request, authorization ?? AuthorizationToken, null);
            var result = await response.Content.ReadAsStringAsync();
            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, "POLL", "0",
                $"[PLAT_DIAG] GetRequestAsync HTTP {(int)response.StatusCode} | RequestID:{requestID} | BodyLen:{result?.Length ?? 0}");
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(result, (int)response.StatusCode);

            var results = JsonConvert.DeserializeObject<List<RequestStatusResult>>(result);
            // The reply is an array that may hold other entries, so the matching RequestID is
            // picked. The method returns null when there is no match or the array parses as null,
            // and callers must handle that null.
            var match = results?.FirstOrDefault(r => r.RequestID == requestID);
            if (match == null)
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, "POLL", "0",
                    $"[PLAT_DIAG] GetRequestAsync → NULL (RequestID:{requestID} no encontrado en array de {results?.Count ?? 0} items)");
            return match;
        }

        public async Task<GetAllResult> GetAllAsync(Guid operationID, DecryptCertificateRequest decryptCertificate, string authorization = null)
        {
            var headerValues = decryptCertificate.ToHttpHeaders();

            // The operation ID is appended directly after the trailing slash, giving
            // api/MassiveDownload/GetAll/{guid}.
            HttpResponseMessage response = await _apiDownload.GetAsync($"{REQUESTDOWNLOADSURIS_ENDPOINT}{operationID}", authorization ?? AuthorizationToken, headerValues);
            var result = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(result, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<GetAllResult>(result);
        }
    }
}
