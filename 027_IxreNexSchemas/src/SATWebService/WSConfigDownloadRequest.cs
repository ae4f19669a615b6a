/*
 * Plain data classes for download requests with no logic of their own. They cover a date range,
 * RFC and type to request, a stored request row kept entirely as text, and service parameters that
 * join token details to certificate paths and a password.
 */
using System;

namespace IxreNex.Schemas.SATWebService
{
    public class RequestConfig
    {
        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public string Rfc { get; set; }

        public int TypeRequest { get; set; }
    }

    /// <summary>
    /// Every column, including dates, times and the company GUID, is held as a string, so callers
    /// must parse these values themselves.
    /// </summary>
    public class RequestRow
    {
        public int Id { get; set; }

        public string Rfc { get; set; }

        public string DownloadGUID { get; set; }

        public string Fecha { get; set; }

        public string Hora { get; set; }

        public string FechaInicial { get; set; }

        public string FechaFinal { get; set; }

        public string Estado { get; set; }

        public string TipoDocumento { get; set; }

        public string Error { get; set; }

        public string RfcReceptor { get; set; }

        public string EstadoComprobante { get; set; }

        public string TipoComprobante { get; set; }

        public string Directorio { get; set; }

        public string ModificationDate { get; set; }

        public string CompanyGuid { get; set; }
    }

    public class RequestServiceParameters: TokenDto
    {

        /// <summary>
        /// Copies only Token, Rfc, Url and UrlCertificate from baseInfo. Certificate paths,
        /// password, dates and TypeRequest keep their defaults until set, and a null baseInfo
        /// throws NullReferenceException on the first read.
        /// </summary>
        public RequestServiceParameters(TokenDto baseInfo)
        {
            Token = baseInfo.Token;
            Rfc = baseInfo.Rfc;
            Url = baseInfo.Url;
            UrlCertificate = baseInfo.UrlCertificate;
        }

        public RequestServiceParameters()
        {
        }

        public string PathCert { get; set; }

        public string PathKey { get; set; }

        public string Password { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public int TypeRequest { get; set; }
    }
}
