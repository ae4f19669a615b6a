/*
 * Builds signed SOAP requests that ask SAT's bulk download service to prepare either CFDI files or
 * metadata for an RFC over a date range, and parses the reply into a RequestSatResponse. Generate
 * picks GenerateCfdi or GenerateMetadata by download type. Both escape the RFC, normalise the
 * dates with FixFecha, build a des:solicitud element, hash it with SHA-1, sign a SignedInfo
 * carrying that hash with the certificate's RSA key, and insert the Signature just before the
 * element's closing tag. Each stores the finished envelope in xml and returns it. GetResult reads
 * the request id, status code and message from whichever result element the reply contains.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.Models;
using IxreNex.Models.Platforma;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using static IxreNex.XmlDowload.SAT.CommonSAT;
using System.Security.Cryptography;

namespace IxreNex.XmlDowload.SAT.WS
{
    internal class SatRequest : SoapRequestBase<RequestSatResponse>
    {
       
        public SatRequest(string url, string action) : base(url, action) { }

        /// <summary>
        /// Generates the information for the request in the SAT WS
        /// </summary>
        /// <param name="certificate">Certificate to use in the request</param>
        /// <param name="initialRfc">Initial RFC</param>
        /// <param name="fechaInicial">Initial Date to consult</param>
        /// <param name="fechaFinal">Final Date to consult</param>
        /// <param name="tipoDocumento">Type of document in the request</param>
        /// <param name="tipoDescarga">Type of download in the request</param>
        /// <param name="documentStatus">Status of the document that is being requested</param>
        public string Generate(X509Certificate2 certificate, string initialRfc, string fechaInicial = "", string fechaFinal = "", RequestTypeEnum tipoDocumento = RequestTypeEnum.Recibidos, DownloadTypeEnum tipoDescarga = DownloadTypeEnum.CFDI, CfdiDownloadManagerType documentStatus = CfdiDownloadManagerType.VIGENTES) {

            // Every download type other than Metadata, not only CFDI, takes the CFDI path.
            if (tipoDescarga != DownloadTypeEnum.Metadata)
            {
                return GenerateCfdi(certificate, initialRfc, fechaInicial, fechaFinal, tipoDocumento, documentStatus);
            }
            else
            {
                return GenerateMetadata(certificate, initialRfc, fechaInicial, fechaFinal, tipoDocumento, documentStatus);
            }
        }

        /// <summary>
        /// Unlike the CFDI request, this solicitud carries no Id attribute, and its Reference URI
        /// is empty, which in XML Signature means the whole document.
        /// </summary>
        private string GenerateMetadata(X509Certificate2 certificate, string initialRfc, string fechaInicial, string fechaFinal, RequestTypeEnum tipoDocumento, CfdiDownloadManagerType documentStatus)
        {
            // Escape turns &, <, >, " and ' into entities, so the RFC cannot break out of the
            // quoted attributes it is placed in.
            var rfc = System.Security.SecurityElement.Escape(initialRfc);
            // At most one of emisor and receptor is filled, according to tipoDocumento. A type
            // that is neither leaves both empty, and the request then names no issuer or receiver.
            string emisor = tipoDocumento == RequestTypeEnum.Emitidos ? "RfcEmisor=\"" + rfc + "\"" : "";
            string receptor = tipoDocumento == RequestTypeEnum.Recibidos ? "RfcReceptor=\"" + rfc + "\"" : string.Empty;
            // The values SAT takes, as in the CFDI request: TODOS is "Todos", CANCELADO is
            // "Cancelado" and any other status "Vigente".
            var estado = documentStatus == CfdiDownloadManagerType.TODOS ? "Todos" : documentStatus == CfdiDownloadManagerType.CANCELADO ? "Cancelado" : "Vigente";
            // The suffix is appended to "SolicitaDescarga", so Emitidos produces the element
            // des:SolicitaDescargaEmitidos.
            var subfijoSolicitud = tipoDocumento
                           == RequestTypeEnum.Emitidos ? "Emitidos" : "Recibidos";

            // The parameters are overwritten with the normalised values. Both inputs must be
            // parseable by DateTime.Parse, or a FormatException is thrown here.
            FixFecha(fechaInicial, fechaFinal, out fechaInicial, out fechaFinal);

            //Generate the signature
            var cadena = "<des:solicitud FechaInicial=\"" + fechaInicial + "\" FechaFinal=\"" + fechaFinal + "\" " + receptor + " " + emisor +
             " RfcSolicitante=\"" + rfc + "\" TipoSolicitud=\"Metadata\" EstadoComprobante=\"" + estado + "\" RfcACuentaTerceros=\"\">" +
             (tipoDocumento == RequestTypeEnum.Recibidos ? "<des:RfcReceptores><des:RfcReceptor/></des:RfcReceptores>" : string.Empty) +
             "</des:solicitud>";

            // The digest is the Base64 SHA-1 hash of the UTF-8 bytes of the unsigned element. This
            // matches the enveloped-signature transform, which removes the Signature before
            // verifying.
            var cadenaByte = System.Text.Encoding.UTF8.GetBytes(cadena);

            string digestValue;
            using (SHA1 sha1 = SHA1.Create())
            {
                digestValue = Convert.ToBase64String(sha1.ComputeHash(cadenaByte));
            }

            // This SignedInfo declares inclusive canonicalization. Its bytes here are exactly what
            // is signed below and then embedded.
            var signedInfo = "<SignedInfo xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\"/><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/><Reference URI=\"\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\"/></Transforms><DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/><DigestValue>" + digestValue + "</DigestValue></Reference></SignedInfo>";

            var signedInfoByte = System.Text.Encoding.UTF8.GetBytes(signedInfo);
            string signatureValue;
            // The certificate must carry an RSA private key, because GetRSAPrivateKey returns null
            // otherwise and SignData then throws. PKCS#1 v1.5 padding with SHA-1 matches the
            // rsa-sha1 method declared in SignedInfo.
            using (var rsa = certificate.GetRSAPrivateKey())
            {
                signatureValue = Convert.ToBase64String(rsa.SignData(signedInfoByte, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            }

            // KeyInfo identifies the certificate by issuer and serial number, and also carries its
            // DER bytes in Base64.
            var keyInfo = "<KeyInfo><X509Data><X509IssuerSerial><X509IssuerName>" + certificate.Issuer +
                "</X509IssuerName><X509SerialNumber>" + certificate.SerialNumber + "</X509SerialNumber></X509IssuerSerial><X509Certificate>" + Convert.ToBase64String(certificate.RawData) + "</X509Certificate></X509Data></KeyInfo>";
            var cadenaFirmada = cadena;
            var endOfSoapTag = "</des:solicitud>";

            // The closing tag occurs once in cadena, so Replace places the Signature as the last
            // child of des:solicitud.
            cadenaFirmada = cadenaFirmada.Replace(endOfSoapTag, "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">"
                + signedInfo + "<SignatureValue>" + signatureValue + "</SignatureValue>" + keyInfo + "</Signature>" + endOfSoapTag);


            var peticion = ""
                + "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" "
                + "xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\">"
                + "<soapenv:Header/><soapenv:Body><des:SolicitaDescarga" + subfijoSolicitud
                + ">" + cadenaFirmada + "</des:SolicitaDescarga" + subfijoSolicitud + "></soapenv:Body></soapenv:Envelope>";

            xml = peticion;

            return peticion;
        }

        /// <summary>
        /// The solicitud gets Id="_0", which the Reference URI "#_0" in SignedInfo points to.
        /// Exactly one of RfcEmisor or RfcReceptor is always present.
        /// </summary>
        private string GenerateCfdi(X509Certificate2 certificate, string initialRfc, string fechaInicial, string fechaFinal, RequestTypeEnum tipoDocumento, CfdiDownloadManagerType documentStatus)
        {

            var rfc = System.Security.SecurityElement.Escape(initialRfc);
            // Any type other than Emitidos, including Recibidos, is filtered by receiver.
            var cadampParams = tipoDocumento ==
                       RequestTypeEnum.Emitidos
                           ? "RfcEmisor=\"" + rfc + "\""
                           : "RfcReceptor=\"" + rfc + "\"";
            string estado;
            // Any status outside the three listed values falls back to "Vigente", the same as
            // VIGENTES.
            switch (documentStatus)
            {
                case CfdiDownloadManagerType.TODOS: estado = "Todos"; break;
                case CfdiDownloadManagerType.CANCELADO: estado = "Cancelado"; break;
                case CfdiDownloadManagerType.VIGENTES: estado = "Vigente"; break;
                default: estado = "Vigente"; break;
            }

            FixFecha(fechaInicial, fechaFinal, out fechaInicial, out fechaFinal);

            //Generate the signature
            var cadena = "<des:solicitud FechaInicial=\"" + fechaInicial + "\" FechaFinal=\"" + fechaFinal + "\" " + cadampParams +
             " Id=\"_0\" RfcSolicitante=\"" + rfc + "\" TipoSolicitud=\"CFDI\" EstadoComprobante=\"" + estado + "\" RfcACuentaTerceros=\"\">" +
             (tipoDocumento == RequestTypeEnum.Recibidos ? "<des:RfcReceptores><des:RfcReceptor/></des:RfcReceptores>" : "") +
             "</des:solicitud>";

            var cadenaByte = System.Text.Encoding.UTF8.GetBytes(cadena);

            string digestValue;
            using (SHA1 sha1 = SHA1.Create())
            {
                digestValue = Convert.ToBase64String(sha1.ComputeHash(cadenaByte));
            }

            // This SignedInfo signs only the element with Id "_0", not the whole document.
            var signedInfo = "<SignedInfo xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\"/><SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/><Reference URI=\"#_0\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\"/></Transforms><DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/><DigestValue>" + digestValue + "</DigestValue></Reference></SignedInfo>";

            var signedInfoByte = System.Text.Encoding.UTF8.GetBytes(signedInfo);
            string signatureValue;
            using (var rsa = certificate.GetRSAPrivateKey())
            {
                signatureValue = Convert.ToBase64String(rsa.SignData(signedInfoByte, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            }

            var keyInfo = "<KeyInfo><X509Data><X509IssuerSerial><X509IssuerName>" + certificate.Issuer +
                "</X509IssuerName><X509SerialNumber>" + certificate.SerialNumber + "</X509SerialNumber></X509IssuerSerial><X509Certificate>" + Convert.ToBase64String(certificate.RawData) + "</X509Certificate></X509Data></KeyInfo>";
            var cadenaFirmada = cadena;
            var endOfSoapTag = "</des:solicitud>";

            cadenaFirmada = cadenaFirmada.Replace(endOfSoapTag, "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">"
                + signedInfo + "<SignatureValue>" + signatureValue + "</SignatureValue>" + keyInfo + "</Signature>" + endOfSoapTag);

            // These are full element names. In the metadata path the "SolicitaDescarga" prefix is
            // added at envelope build time instead.
            var subfijoSolicitud = tipoDocumento
                                == RequestTypeEnum.Emitidos ? "SolicitaDescargaEmitidos" : "SolicitaDescargaRecibidos";

            var peticion = ""
                + "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" "
                + "xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\">"
                + "<soapenv:Header/><soapenv:Body><des:" + subfijoSolicitud
                + ">" + cadenaFirmada + "</des:" + subfijoSolicitud + "></soapenv:Body></soapenv:Envelope>";

            xml = peticion;

            return peticion;
        }

        /// <summary>
        /// OriginalResponse keeps the whole reply text even when no result element is found.
        /// </summary>
        public override RequestSatResponse GetResult(XmlDocument xmlDoc)
        {

            var resultado = new RequestSatResponse
            {
                OriginalResponse = xmlDoc.InnerXml
            };

            // The first of the three names that occurs wins, which lets one parser handle the
            // generic, received and issued reply shapes.
            var solicitudResult = xmlDoc.GetElementsByTagName("SolicitaDescargaResult")[0] ??
                xmlDoc.GetElementsByTagName("SolicitaDescargaRecibidosResult")[0] ??
                xmlDoc.GetElementsByTagName("SolicitaDescargaEmitidosResult")[0];

            // Without a result element, Valor and Mensaje stay null and CodigoEstatus keeps its
            // default value.
            if (solicitudResult != null)
            {
                resultado.Valor = solicitudResult.Attributes["IdSolicitud"]?.Value;
                // A missing CodEstatus is read as "0", giving status code 0, while a non-numeric
                // value makes int.Parse throw FormatException.
                resultado.CodigoEstatus = (ECodigoMensajesSAT)int.Parse(solicitudResult.Attributes["CodEstatus"]?.Value ?? "0");
                resultado.Mensaje = solicitudResult.Attributes["Mensaje"]?.Value;
            }

            return resultado;

        }

        /// <summary>
        /// Widens the inputs to whole-day bounds. The start becomes midnight of its date, and the
        /// end becomes the last second of its date, or the current time if the end date is today.
        /// For example, an end date of yesterday gives yesterday at 23:59:59, while today at
        /// 14:30:05 gives today at 14:30:05.
        /// </summary>
        private void FixFecha(string fechaInicial1, string fechaFinal1, out string fechaInicial, out string fechaFinal)
        {
            var fechaInicialDate = DateTime.Parse(fechaInicial1).Date;
            var fechaFinalDate = DateTime.Parse(fechaFinal1).Date;

            var hoy = DateTime.Now.Date;
            var ahora = DateTime.Now;

            fechaInicial = fechaInicialDate.ToString("yyyy-MM-ddT00:00:00");
            if (fechaFinalDate == hoy)
            {
                fechaFinal = ahora.ToString("yyyy-MM-ddTHH:mm:ss");
            }
            else
            {
                // Adding one day and subtracting one second gives the last second of
                // fechaFinalDate, because .Date already set its time to midnight.
                fechaFinal = fechaFinalDate.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-ddTHH:mm:ss");
            }
        }
    }
}
