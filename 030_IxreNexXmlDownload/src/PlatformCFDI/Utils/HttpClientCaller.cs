/*
 * Sends JSON or bodiless HTTP requests relative to a host address through one static HttpClient
 * that all instances share. Each call builds a request from the host URI plus an endpoint, tunes
 * the ServicePoint for that full URI once, and then sends it. ResetConnections replaces the shared
 * client and clears the record of tuned URIs, so later calls tune them again. The static
 * constructor sets process-wide ServicePointManager defaults before any instance is used.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Threading.Tasks;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{

    /// <summary>
    /// Helps working with HTTPClient.
    /// This class handles connections repplacing, timeouts and defaults configutations 
    /// </summary>
    public class HttpClientCaller
    {
        /// <summary>
        /// Static and replaceable: ResetConnections and the HttpClient constructor both overwrite
        /// it for every instance, and each client created here gets a 20-minute timeout.
        /// </summary>
        private static HttpClient _client = new HttpClient() { Timeout = TimeSpan.FromMinutes(20) };
        /// <summary>
        /// Holds the full request URIs whose service point has already been tuned, and also serves
        /// as the lock for ResetConnections and ConfigureEndPoints.
        /// </summary>
        private static readonly HashSet<Uri> _endpoints = new HashSet<Uri>();
        /// <summary>
        /// Used as the ConnectionLeaseTimeout, so a pooled connection is closed after one minute of
        /// lifetime instead of being reused without limit.
        /// </summary>
        private static readonly TimeSpan _connectionCloseTimeoutPeriod = TimeSpan.FromMinutes(1);
        private readonly Uri _apihost;

        static HttpClientCaller()
        {


            // Accepts a server certificate only when the platform reports no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            // DNS results are cached for one minute, which matches the connection lease period.
            ServicePointManager.DnsRefreshTimeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
            ServicePointManager.DefaultConnectionLimit = 2048;
            // The OR adds TLS 1.2 without turning off protocols that are already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        public HttpClientCaller(string hostAddress)
        {
            _apihost = new Uri(hostAddress);
        }

        public HttpClientCaller(Uri hostAddress)
        {
            _apihost = hostAddress;
        }

        /// <summary>
        /// Overwrites the static client for all instances, and the host comes from the client's
        /// BaseAddress, which must be non-null or GetRequest fails when it reads AbsoluteUri.
        /// </summary>
        public HttpClientCaller(HttpClient client)
        {
            _client = client;
            _apihost = client.BaseAddress;
        }

        /// <summary>
        /// Performs a POST request
        /// </summary>
        /// <param name="apiEndpoint">The API rout.e.g .../Users </param>
        /// <param name="sendObject">The Object sent as body</param>
        /// <param name="authorization">A prevously generated Auth Bearer token</param>
        /// <param name="additionalHeaders">Aditional headers to complete the request</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> PostAsync<U>(string apiEndpoint, U sendObject, string authorization = null, Dictionary<string, string> additionalHeaders = null)
        {
            var request = GetRequest(apiEndpoint, authorization, HttpMethod.Post, additionalHeaders);
            // The body is sendObject serialized by Json.NET and sent as UTF-8 application/json.
            request.Content = new StringContent(JsonConvert.SerializeObject(sendObject), Encoding.UTF8, "application/json");
            // The response comes back without a status check; the caller must inspect and dispose
            // it.
            var response = await _client.SendAsync(request);

            return response;
        }

        public async Task<HttpResponseMessage> PutAsync<U>(string apiEndpoint, U sendObject, string authorization = null, Dictionary<string, string> additionalHeaders = null)
        {
            var request = GetRequest(apiEndpoint, authorization, HttpMethod.Put, additionalHeaders);
            request.Content = new StringContent(JsonConvert.SerializeObject(sendObject), Encoding.UTF8, "application/json");
            var response = await _client.SendAsync(request);

            return response;
        }

        public async Task<HttpResponseMessage> GetAsync(string apiEndpoint, string authorization = null, Dictionary<string, string> additionalHeaders = null)
        {
            var request = GetRequest(apiEndpoint, authorization, HttpMethod.Get, additionalHeaders);
            var response = await _client.SendAsync(request);

            return response;
        }

        public async Task<HttpResponseMessage> DeleteAsync(string apiEndpoint, string authorization = null, Dictionary<string, string> additionalHeaders = null)
        {
            var request = GetRequest(apiEndpoint, authorization, HttpMethod.Delete, additionalHeaders);
            var response = await _client.SendAsync(request);

            return response;
        }

        //Helpers
        private HttpRequestMessage GetRequest(string apiEndpoint, string authorization, HttpMethod httpMethod, Dictionary<string, string> additionalHeaders)
        {
            // AbsoluteUri and apiEndpoint are joined with no separator, so the slash must come
            // from one of them: host path "/api/" plus "Users" gives "/api/Users".
            var requestUri = new Uri(_apihost.AbsoluteUri + apiEndpoint);
            // Runs before the send so that the service point for this URI is tuned.
            ConfigureEndPoints(requestUri);
            var request = new HttpRequestMessage();

            request.RequestUri = requestUri;
            request.Method = httpMethod;
            // The value is added unchanged, so it must already carry its scheme, for example
            // "Bearer ", and no header format check is done.
            request.Headers.TryAddWithoutValidation("Authorization", authorization);
            if (additionalHeaders != null)
                foreach (var header in additionalHeaders)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }

            return request;
        }

        /// <summary>
        /// Runs under the same lock as ConfigureEndPoints; it swallows any error from disposing the
        /// old client, and requests still in flight on that client may fail.
        /// </summary>
        public static void ResetConnections()
        {
            lock (_endpoints)
            {
                try
                {
                    _client?.Dispose();
                }
                catch { }
                _client = new HttpClient { Timeout = TimeSpan.FromMinutes(20) };
                _endpoints.Clear();

            }
        }

        private static void ConfigureEndPoints(Uri uri)
        {
            //if url already exists, it wont modify defaults connections properties
            lock (_endpoints)
            {
                // The key is the full URI, so each distinct endpoint path tunes the service point
                // again, even though service points are shared per scheme and host.
                if (!_endpoints.Contains(uri))
                {
                    var point = ServicePointManager.FindServicePoint(uri);
                    point.ConnectionLimit = 2048;
                    point.ConnectionLeaseTimeout = (int)_connectionCloseTimeoutPeriod.TotalMilliseconds;
                    _endpoints.Add(uri);
                }


            }
        }
    }
}
