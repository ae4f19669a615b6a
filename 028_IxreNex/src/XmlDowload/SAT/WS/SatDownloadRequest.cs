/*
 * Builds the signed SOAP envelope that asks SAT's bulk download service for one package,
 * identified by package id and requesting RFC, and reads the reply. Generate builds the request
 * fragment and gets its digest. It puts that digest in a SignedInfo, signs the SignedInfo, and
 * embeds it with the signature and certificate data in the envelope. GetResult maps the reply
 * document into a DownloadSatResponse.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.Models;
using IxreNex.Models.Platforma;
using System.Web;
using IxreNex.Common;
using static IxreNex.XmlDowload.SAT.CommonSAT;
using System.IO.Compression;

namespace IxreNex.XmlDowload.SAT.WS {
    internal class SatDownloadRequest : SoapRequestBase<DownloadSatResponse> {
        public SatDownloadRequest(string url, string action) : base(url, action) { }

        public string Generate(X509Certificate2 certificate, string rfcSolicitante, string idPaquete) {

            //Generate the signature
            var cadena = "<des:PeticionDescargaMasivaTercerosEntrada>"
               + "<des:peticionDescarga IdPaquete=\"" + idPaquete + "\" RfcSolicitante=\"" + rfcSolicitante + "\">"
               + "</des:peticionDescarga></des:PeticionDescargaMasivaTercerosEntrada>";


            // The digest is taken over this fragment before any Signature exists, and its result
            // becomes the DigestValue below.
            var digest = CreateDigest(cadena);

            // The declared algorithms are exclusive canonicalization and RSA-SHA1, and the single
            // Reference points at "#_0". The exact text matters because these same bytes are
            // signed and then sent.
            var signedInfo = "<SignedInfo xmlns=\"http://www.w3.org/2000/09/xmldsig#\">" +
                "<CanonicalizationMethod Algorithm=\"http://www.w3.org/2001/10/xml-exc-c14n#\"></CanonicalizationMethod>" +
                "<SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"></SignatureMethod>" +
                "<Reference URI=\"#_0\">" +
                "<Transforms>" +
                "<Transform Algorithm=\"http://www.w3.org/2001/10/xml-exc-c14n#\"></Transform>" +
                "</Transforms>" +
                "<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"></DigestMethod>" +
                "<DigestValue>" + digest + "</DigestValue>" +
                "</Reference>" +
                "</SignedInfo>";

            // The envelope below embeds this same SignedInfo, so the signature can be checked
            // against what is sent.
            var signature = Sign(signedInfo, certificate);

            // The envelope repeats idPaquete and rfcSolicitante in the same order as the signed
            // fragment, and places the Signature inside des:peticionDescarga.
            var peticion = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\" " +
                "xmlns:xd=\"http://www.w3.org/2000/09/xmldsig#\">" +
                "<soapenv:Header/><soapenv:Body>" +
                "<des:PeticionDescargaMasivaTercerosEntrada>" +
                "<des:peticionDescarga IdPaquete=\"" +
                 idPaquete + "\" RfcSolicitante=\"" + rfcSolicitante + "\">" +
                "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">" +
                signedInfo +
                "<SignatureValue>" + signature + "</SignatureValue>" +
                "<KeyInfo>" +
                "<X509Data>" +
                "<X509IssuerSerial>" +
                "<X509IssuerName>" + certificate.Issuer + "</X509IssuerName>" +
                "<X509SerialNumber>" + certificate.SerialNumber + "</X509SerialNumber>" +
                "</X509IssuerSerial>" +
                "<X509Certificate>" + Convert.ToBase64String(certificate.RawData) + "</X509Certificate>" +
                "</X509Data>" +
                "</KeyInfo></Signature></des:peticionDescarga></des:PeticionDescargaMasivaTercerosEntrada></soapenv:Body></soapenv:Envelope>";

            // The same envelope is kept in xml and returned, so either copy can be used.
            xml = peticion;

            return peticion;
        }

        public override DownloadSatResponse GetResult(XmlDocument xmlDoc) {

            // Valor is the inner XML of the first Paquete element, or null when the reply has
            // none. The status and message come from an element whose qualified name is exactly
            // "h:respuesta". If that element is missing, its lookup gives null and the attribute
            // access throws.
            return new DownloadSatResponse {
                OriginalResponse = xmlDoc.OuterXml,
                Valor = xmlDoc.GetElementsByTagName("Paquete")[0]?.InnerXml,
                CodigoEstatus = (ECodigoMensajesSAT)int.Parse(xmlDoc.GetElementsByTagName("h:respuesta")[0].Attributes["CodEstatus"]?.Value),
                Mensaje = xmlDoc.GetElementsByTagName("h:respuesta")[0].Attributes["Mensaje"]?.Value
            };
        }
    }
}
