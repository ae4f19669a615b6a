/*
 * Sorts a downloaded byte payload by decoding it as UTF-8 and searching for text markers. Null or
 * empty input gives the empty result. Any HTML page is the daily-limit page if it has both limit
 * markers, and an invalid session otherwise. The authentication-error text also means an invalid
 * session, and anything else counts as valid.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace IxreNex.XmlDownload.Domain.Download
{
    public static class CfdiContentValidator
    {
        public static CfdiContentValidation Validate(byte[] data)
        {
            if (data == null || data.Length == 0)
                return CfdiContentValidation.Vacio();

            string content = Encoding.UTF8.GetString(data);

            if (string.IsNullOrEmpty(content))
                return CfdiContentValidation.Vacio();

            // The HTML check runs first, so an HTML page is sorted only by the limit markers, even
            // if it also holds the authentication-error text.
            if (content.Contains("<html"))
            {
                if (content.Contains("lblMensaje") &&
                    content.Contains("2,000 archivos"))
                {
                    var mensaje = ExtractLblMensaje(content);
                    return CfdiContentValidation.LimiteDiario(mensaje);
                }

                return CfdiContentValidation.SesionInvalida();
            }

            if (content.Contains("Se ha producido un error en la autenticación"))
                return CfdiContentValidation.SesionInvalida();

            return CfdiContentValidation.Valido();
        }

        private static string ExtractLblMensaje(string html)
        {
            var match = Regex.Match(
                html,
                "<span id=\"lblMensaje\">(.*?)</span>");

            // A missing span yields an empty string rather than null, so the daily-limit result
            // carries a non-null message.
            return match.Success
                ? match.Groups[1].Value
                : string.Empty;
        }
    }
}
