using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using static IxreNex.XmlDowload.SAT.CommonSAT;

namespace IxreNex.XmlDowload.SAT.WS
{
    /// <summary>
    /// Builds the signed authentication request (a timestamp valid for the token's five minutes,
    /// signed with the FIEL) and reads the token from the reply.
    /// </summary>
    internal class SatAuthentication : SoapRequestBase<AuthSatResponse>
    {
        /// <summary>
        /// Minutes the requested token is asked to last; the clients keep it as long.
        /// </summary>
        private const int MinutosVigencia = 5;

        public SatAuthentication(string url, string action) : base(url, action) { }

        public string Generate(X509Certificate2 certificate)
        {
            // Both ends of the timestamp are UTC, so the service can refuse a stale request
            // whatever its time zone.
            var creado = DateTime.UtcNow;
            var cadena = "<des:Timestamp Id=\"_0\" Created=\"" + creado.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                "\" Expires=\"" + creado.AddMinutes(MinutosVigencia).ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "\"></des:Timestamp>";

            var digest = CreateDigest(cadena);

            var signedInfo = "<SignedInfo xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\"/><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/><Reference URI=\"#_0\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\"/></Transforms><DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/><DigestValue>" + digest + "</DigestValue></Reference></SignedInfo>";

            var signature = Sign(signedInfo, certificate);

            var keyInfo = "<KeyInfo><X509Data><X509IssuerSerial><X509IssuerName>" + certificate.Issuer +
                "</X509IssuerName><X509SerialNumber>" + certificate.SerialNumber + "</X509SerialNumber></X509IssuerSerial><X509Certificate>" + Convert.ToBase64String(certificate.RawData) + "</X509Certificate></X509Data></KeyInfo>";

            // The Signature goes last inside the signed element, as the enveloped-signature
            // transform expects.
            var cadenaFirmada = cadena.Replace("</des:Timestamp>", "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">"
                + signedInfo + "<SignatureValue>" + signature + "</SignatureValue>" + keyInfo + "</Signature></des:Timestamp>");

            var peticion = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:des=\"http://DescargaMasivaTerceros.gob.mx\">" +
                "<soapenv:Header/><soapenv:Body><des:Autentica>" + cadenaFirmada + "</des:Autentica></soapenv:Body></soapenv:Envelope>";

            xml = peticion;

            return peticion;
        }

        /// <summary>
        /// The token is the text of AutenticaResult. Without it the service refused the FIEL: the
        /// answer is a SOAP fault, whose faultstring becomes the message.
        /// </summary>
        public override AuthSatResponse GetResult(XmlDocument xmlDoc)
        {
            var resultado = new AuthSatResponse
            {
                OriginalResponse = xmlDoc.OuterXml
            };

            var token = xmlDoc.GetElementsByTagName("AutenticaResult")[0];
            if (token != null && !string.IsNullOrEmpty(token.InnerText))
            {
                resultado.Valor = token.InnerText;
                resultado.CodigoEstatus = ECodigoMensajesSAT.Solicitud_Con_Exito;
            }
            else
            {
                resultado.CodigoEstatus = ECodigoMensajesSAT.Usuario_No_Valido;
                resultado.Mensaje = xmlDoc.GetElementsByTagName("faultstring")[0]?.InnerText;
            }

            return resultado;
        }
    }
}
