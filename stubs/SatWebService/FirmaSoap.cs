// Part of the stand-in for SAT's bulk-download web services: the check of the XML signature that
// each SOAP request carries. Written from what the program's requests send: a Signature element
// (SignedInfo with one Reference and its SHA-1 DigestValue, an RSA-SHA1 SignatureValue, and the
// signer's certificate in KeyInfo/X509Data/X509Certificate) inside the element it signs; digest and
// signature are taken over the text exactly as sent.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace SatWebService
{
    /// <summary>What the signature of a request says: valid or not (with the reason), and its signer.</summary>
    public sealed class FirmaSoap
    {
        private const string XmlDsig = "http://www.w3.org/2000/09/xmldsig#";

        public bool Valida { get; private set; }
        public string Motivo { get; private set; }
        public X509Certificate Certificado { get; private set; }

        /// <summary>The signer's RFC: the first part of the subject's x500UniqueIdentifier ("RFC / RFC del representante").</summary>
        public string Rfc { get; private set; }

        /// <summary>True when the signature is well formed but its digest or its value does not match.</summary>
        public bool NoCorresponde { get; private set; }

        public static FirmaSoap Verificar(string cuerpo, XmlDocument doc)
        {
            var firma = new FirmaSoap();
            var signature = doc.GetElementsByTagName("Signature", XmlDsig)[0] as XmlElement;
            var inicio = Regex.Match(cuerpo, "<Signature[\\s>]");
            int fin = inicio.Success ? cuerpo.IndexOf("</Signature>", inicio.Index, StringComparison.Ordinal) : -1;
            if (signature == null || fin < 0)
            {
                return firma.Falla("La petición no trae firma.", false);
            }
            fin += "</Signature>".Length;
            string textoFirma = cuerpo.Substring(inicio.Index, fin - inicio.Index);
            string sinFirma = cuerpo.Remove(inicio.Index, fin - inicio.Index);

            int iSignedInfo = textoFirma.IndexOf("<SignedInfo", StringComparison.Ordinal);
            int fSignedInfo = textoFirma.IndexOf("</SignedInfo>", StringComparison.Ordinal);
            string digestValue = signature.GetElementsByTagName("DigestValue", XmlDsig)[0]?.InnerText;
            string signatureValue = signature.GetElementsByTagName("SignatureValue", XmlDsig)[0]?.InnerText;
            string certificado = signature.GetElementsByTagName("X509Certificate", XmlDsig)[0]?.InnerText;
            if (iSignedInfo < 0 || fSignedInfo < 0 || string.IsNullOrEmpty(digestValue) || string.IsNullOrEmpty(signatureValue) || string.IsNullOrEmpty(certificado))
            {
                return firma.Falla("La firma está incompleta.", false);
            }
            string signedInfo = textoFirma.Substring(iSignedInfo, fSignedInfo + "</SignedInfo>".Length - iSignedInfo);

            try
            {
                firma.Certificado = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(certificado));
            }
            catch (Exception)
            {
                return firma.Falla("El certificado de la firma no se puede leer.", false);
            }
            var identificador = firma.Certificado.SubjectDN.GetValueList(X509Name.UniqueIdentifier);
            firma.Rfc = identificador.Count > 0 ? identificador[0].ToString().Split('/')[0].Trim() : string.Empty;

            // The signed element: the one the Reference names by Id, or one that encloses the
            // Signature (enveloped), as sent and without the Signature.
            if (!DigestCoincide(doc, signature, sinFirma, digestValue))
            {
                return firma.Falla("El digest no corresponde con el contenido firmado.", true);
            }

            var verificador = SignerUtilities.GetSigner("SHA-1withRSA");
            verificador.Init(false, firma.Certificado.GetPublicKey());
            byte[] datos = Encoding.UTF8.GetBytes(signedInfo);
            verificador.BlockUpdate(datos, 0, datos.Length);
            byte[] sello;
            try
            {
                sello = Convert.FromBase64String(signatureValue);
            }
            catch (FormatException)
            {
                return firma.Falla("El sello no está en Base64.", false);
            }
            if (!verificador.VerifySignature(sello))
            {
                return firma.Falla("El sello no corresponde con el certificado.", true);
            }

            firma.Valida = true;
            return firma;
        }

        private static bool DigestCoincide(XmlDocument doc, XmlElement signature, string sinFirma, string digestValue)
        {
            string uri = (signature.GetElementsByTagName("Reference", XmlDsig)[0] as XmlElement)?.GetAttribute("URI") ?? string.Empty;
            if (uri.StartsWith("#"))
            {
                foreach (XmlElement elemento in doc.SelectNodes("//*[@Id='" + uri.Substring(1).Replace("'", "") + "']"))
                {
                    if (Digest(TextoDe(sinFirma, elemento.Name)) == digestValue)
                        return true;
                }
            }
            for (var padre = signature.ParentNode as XmlElement; padre != null && padre.LocalName != "Body"; padre = padre.ParentNode as XmlElement)
            {
                if (Digest(TextoDe(sinFirma, padre.Name)) == digestValue)
                    return true;
            }
            return false;
        }

        /// <summary>The text of the first element of that qualified name, from its start tag to its end tag.</summary>
        private static string TextoDe(string cuerpo, string nombre)
        {
            var inicio = Regex.Match(cuerpo, "<" + Regex.Escape(nombre) + "[\\s>/]");
            if (!inicio.Success)
                return null;
            int fin = cuerpo.IndexOf("</" + nombre + ">", inicio.Index, StringComparison.Ordinal);
            return fin < 0 ? null : cuerpo.Substring(inicio.Index, fin + nombre.Length + 3 - inicio.Index);
        }

        private static string Digest(string texto)
        {
            if (texto == null)
                return null;
            using (var sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(texto)));
            }
        }

        private FirmaSoap Falla(string motivo, bool noCorresponde)
        {
            Valida = false;
            Motivo = motivo;
            NoCorresponde = noCorresponde;
            return this;
        }
    }
}
