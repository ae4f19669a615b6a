/*
 * Base class for services that use the CFDI download client. Execute writes the RFC, the service
 * URLs and a token into the request, builds the shared CfdiDownloadParameter from them, and then
 * runs the caller's action. Derived services read that parameter inside the action, so it is only
 * ready once Execute has set it, and each call overwrites it for the whole instance.
 */
using System;
using System.Configuration;
using IxreNex.SATWebServices.Config;
using IxreNex.SATWebServices.Entities.Streams;
using IxreNex.SATWebServices.Factories;
using IxreNex.SATWebServices.Parsers;
using SyvaTec.Storage.DataAccess;
using System.Runtime.Remoting.Messaging;
using IxreNex.Schemas.SATWebService;
using IxreNex.SATWebServices.Interfaces;
using IxreNex.SATWS.CfdiDownload.Models;
using Newtonsoft.Json;
using SyvaTec.Utils;
using AutoMapper.QueryableExtensions;
using IxreNex.SATWS.CfdiDownload;
using IxreNex.SATWebServices.Entities;
using IxreNex.SATWebServices.Entities.Status;

namespace IxreNex.SATWebServices.Services
{
    public class BaseService
    {
        public T Execute <T>(Func<T> action, TokenDto request)
        {
            var token = string.Empty;
            // The RFC is stored on the static AppKeyGenerator before Token is read below.
            AppKeyGenerator.Rfc = request.Rfc;
            // Both URLs come from appSettings; if a key is missing, the indexer returns null and
            // ToString throws before the try block starts.
            request.UrlCertificate = ConfigurationManager.AppSettings["urlplatformservicescertificate"].ToString();
            request.Url = ConfigurationManager.AppSettings["urlplatformservicescfdi"].ToString();
            try
            {
                // token is always empty at this point, so the token is fetched from
                // AppKeyGenerator on every call.
                if (string.IsNullOrEmpty(token))
                {
                    token = AppKeyGenerator.Token;
                }

                request.Token = token;

                CfdiDownloadParameter = new CfdiDownloadParameter
                {
                    Url = request.Url,
                    UrlCriptoGateway = request.UrlCertificate,
                    Rfc = request.Rfc,
                    Token = request.Token
                };

                return action();
            }
            catch (Exception ex)
            {
                // The plain throw keeps the original stack trace, so exceptions from the action
                // reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Rebuilt on every Execute call; the actions add the certificate paths and the password to
        /// it before they create a client.
        /// </summary>
        protected CfdiDownloadParameter CfdiDownloadParameter { get; set; }
    }
}
