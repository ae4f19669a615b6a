/*
 * Drives the SAT download steps through one SatApiClient. The constructor stores the download
 * parameters and calls Configuration, which copies endpoint URLs and SOAP actions from app
 * settings into static SatApiClient fields and then builds the client from the certificate, key,
 * password and RFC. Each network method sets process-wide TLS 1.2 and a certificate check that
 * passes only chains with no policy errors. It then fetches a token and performs one step:
 * submitting a request, checking a status or downloading a package. Because the URLs are static,
 * every SatApiClient in the process shares them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.XmlDownload.PlatformCFDI.Clients;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.Common;
using System.Configuration;
using System.Net;
using System.Net.Security;
using IxreNex.Models.Platforma;
using IxreNex.XmlDowload.SAT.Model;

namespace IxreNex.XmlDownload.PlatformCFDI.Services
{
    public class SatDownloadService
    {
        private SatApiClient _satClient;
        /// <summary>
        /// Set once by the constructor; Configuration and SendRequest both read it.
        /// </summary>
        private CfdiDownloadParameter _parameters = null;
        public SatDownloadService(CfdiDownloadParameter configuration)
        {
            _parameters = configuration;
            Configuration();
        }

        /// <summary>
        /// Must run before any network call, since this is the only place _satClient is created.
        /// Calling it again replaces the client and rewrites the shared static URLs. A missing app
        /// setting makes the indexer return null, so ToString throws.
        /// </summary>
        public void Configuration()
        {
            SatApiClient.urlAutentica = ConfigurationManager.AppSettings["SatUrlAutenticacion"].ToString();
            SatApiClient.urlAutenticaAction = ConfigurationManager.AppSettings["SatUrlAutenticacionAction"].ToString();

            SatApiClient.urlSolicitud = ConfigurationManager.AppSettings["SatUrlSolicitud"].ToString();
            SatApiClient.urlSolicitudAction = ConfigurationManager.AppSettings["SatUrlSolicitudAction"].ToString();

            SatApiClient.urlVerificarSolicitud = ConfigurationManager.AppSettings["SatUrlVerificarSolicitud"].ToString();
            SatApiClient.urlVerificarSolicitudAction = ConfigurationManager.AppSettings["SatUrlVerificarSolicitudAction"].ToString();

            SatApiClient.urlDescargarSolicitud = ConfigurationManager.AppSettings["SatUrlDescargarSolicitud"].ToString();
            SatApiClient.urlDescargarSolicitudAction = ConfigurationManager.AppSettings["SatUrlDescargarSolicitudAction"].ToString();

            // The RFC is upper-cased and trimmed, so " abc123 " becomes "ABC123". SendRequest
            // applies the same normalization, so the two values match.
            _satClient = new SatApiClient(_parameters.PathCert, _parameters.PathKey, _parameters.Password, _parameters.Rfc.ToUpper().Trim());
        }

        public async Task<String> SendRequest(CfdiRequestConfig cfdiRequest)
        {
            try
            {
                // These ServicePointManager settings apply to every later HTTP connection in the
                // process, not only to this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, cert, chain, errors) => { return errors == SslPolicyErrors.None; });

                DownloadRequest request = new DownloadRequest();
                request.StartDate = cfdiRequest.StartDate;
                request.EndDate = cfdiRequest.EndDate;
                request.RFC = _parameters.Rfc.ToUpper().Trim();
                request.DocumentStatus = cfdiRequest.DocumentStatus;

                // The request's type fields are filled from cfdiRequest.TypeRequest rather than
                // being assigned here.
                request.SetTypesFromRequest(cfdiRequest.TypeRequest);

                // A token is requested before every operation, so a call never relies on a token
                // from an earlier call.
                await _satClient.GetSatToken();

                return await _satClient.PostRequest(request);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public async Task<VerifySatResponse> GetRequestStatus(String requestId)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, cert, chain, errors) => { return errors == SslPolicyErrors.None; });

                // The same token-then-call order as SendRequest; requestId is passed to the client
                // unchanged.
                await _satClient.GetSatToken();

                return await _satClient.GetRequest(requestId);
            }
            catch (WebException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<String> GetPackages(String packageId)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, cert, chain, errors) => { return errors == SslPolicyErrors.None; });

                await _satClient.GetSatToken();

                // The package arrives as a compressed value, and the client decodes it into a
                // single string.
                var compressedValue = await _satClient.GetPackage(packageId);

                return _satClient.PackageToString(compressedValue);
            }
            catch (WebException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The metadata package: one text, the same as GetPackages.
        /// </summary>
        public Task<String> GetMetadataPackages(String packageId)
        {
            return GetPackages(packageId);
        }

        /// <summary>
        /// A CFDI package: one (FileName, Content) per XML file in its zip.
        /// </summary>
        public async Task<List<(string FileName, string Content)>> GetCFDIPackages(String packageId)
        {
            // There is no try/catch here, so any exception reaches the caller directly.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, cert, chain, errors) => { return errors == SslPolicyErrors.None; });

            await _satClient.GetSatToken();

            var compressedValue = await _satClient.GetPackage(packageId);

            // This returns one entry per XML file in the package's zip, while GetPackages returns
            // a single string.
            return _satClient.ExtractCfdiPackages(compressedValue);
        }

        /// <summary>
        /// Decodes a package value the caller already holds, with no token request and no network
        /// call.
        /// </summary>
        public String DecompressString(string compressedValue)
        {
            return _satClient.PackageToString(compressedValue);
        }
    }
}
