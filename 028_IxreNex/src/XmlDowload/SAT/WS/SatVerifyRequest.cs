using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using IxreNex.Models;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using static IxreNex.XmlDowload.SAT.CommonSAT;

namespace IxreNex.XmlDowload.SAT.WS
{
    /// <summary>
    /// Builds the signed verification of a download request (by its IdSolicitud) and reads the
    /// request's state, its message code, the number of CFDIs and the ids of its packages.
    /// </summary>
    internal class SatVerifyRequest : SoapRequestBase<VerifySatResponse>
    {
        public SatVerifyRequest(string url, string action) : base(url, action) { }

        public string Generate(X509Certificate2 certificate, string rfcSolicitante, string idSolicitud)
        {
            // Only the RFC is escaped. idSolicitud is inserted as is, so it must not contain
            // quotes, '<' or '&'.
            var rfc = System.Security.SecurityElement.Escape(rfcSolicitante);
            var cadena = "<des:solicitud IdSolicitud=\"" + idSolicitud + "\" RfcSolicitante=\"" + rfc + "\"></des:solicitud>";

            // The digest covers the element before the Signature is added. This matches the
            // enveloped-signature transform declared below, which leaves the Signature out of the
            // digest.
            var digest = CreateDigest(cadena);

            // The SignatureValue is computed over this exact text, and the same text is embedded
            // at the Replace below. Any change to one copy, even to whitespace or attribute order,
            // breaks verification.
            var signedInfo = "<SignedInfo xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\"/><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/><Reference URI=\"\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\"/></Transforms><DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/><DigestValue>" + digest + "</DigestValue></Reference></SignedInfo>";

            var signature = Sign(signedInfo, certificate);

            var keyInfo = "<KeyInfo><X509Data><X509IssuerSerial><X509IssuerName>" + certificate.Issuer +
                "</X509IssuerName><X509SerialNumber>" + certificate.SerialNumber + "</X509SerialNumber></X509IssuerSerial><X509Certificate>" + Convert.ToBase64String(certificate.RawData) + "</X509Certificate></X509Data></KeyInfo>";

            // The Signature goes in as the last child of des:solicitud. This relies on cadena
            // containing exactly one closing tag.
            var cadenaFirmada = cadena.Replace("</des:solicitud>", "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">"
                + signedInfo + "<SignatureValue>" + signature + "</SignatureValue>" + keyInfo + "</Signature></des:solicitud>");

            var peticion = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\">" +
                "<soapenv:Header/><soapenv:Body><des:VerificaSolicitudDescarga>" + cadenaFirmada +
                "</des:VerificaSolicitudDescarga></soapenv:Body></soapenv:Envelope>";

            // Also keeps the request text in the base class's xml field.
            xml = peticion;

            return peticion;
        }

        /// <summary>
        /// Valor holds the package ids joined by commas (empty until the request is finished). A
        /// missing numeric attribute is read as 0, like CodEstatus in the request's reply.
        /// </summary>
        public override VerifySatResponse GetResult(XmlDocument xmlDoc)
        {
            var resultado = new VerifySatResponse
            {
                OriginalResponse = xmlDoc.OuterXml
            };

            // The NodeList indexer returns null when no element matches, so a reply without this
            // element leaves everything but OriginalResponse at its defaults.
            var verificaResult = xmlDoc.GetElementsByTagName("VerificaSolicitudDescargaResult")[0];
            if (verificaResult != null)
            {
                // A missing attribute reads as 0. A present but non-numeric value makes int.Parse
                // throw FormatException.
                resultado.CodigoEstatus = (ECodigoMensajesSAT)int.Parse(verificaResult.Attributes["CodEstatus"]?.Value ?? "0");
                resultado.CodigoSolicitud = (EEstadoSolicitudSAT)int.Parse(verificaResult.Attributes["EstadoSolicitud"]?.Value ?? "0");
                // Both CodEstatus and CodigoEstadoSolicitud map to ECodigoMensajesSAT.
                resultado.CodigoMensaje = (ECodigoMensajesSAT)int.Parse(verificaResult.Attributes["CodigoEstadoSolicitud"]?.Value ?? "0");
                resultado.NumeroCFDIs = int.Parse(verificaResult.Attributes["NumeroCFDIs"]?.Value ?? "0");
                resultado.Mensaje = verificaResult.Attributes["Mensaje"]?.Value;

                var paquetes = new List<string>();
                // Only direct children are checked, matched by local name whatever their prefix,
                // and their order is kept.
                foreach (XmlNode paquete in verificaResult.ChildNodes)
                {
                    if (paquete.LocalName == "IdsPaquetes")
                    {
                        paquetes.Add(paquete.InnerText);
                    }
                }
                resultado.Valor = string.Join(",", paquetes);
            }

            return resultado;
        }
    }
}
