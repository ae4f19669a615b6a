using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IxreNex.XmlDowload.SAT
{
    /// <summary>
    /// Firma de las peticiones a los WebServices de descarga masiva del SAT: el digest del elemento
    /// firmado y el sello del SignedInfo, ambos en Base64, sobre el texto UTF-8 tal cual va en el
    /// sobre SOAP (sin canonicalizar), como lo arma cada petición.
    /// </summary>
    internal static class CommonSAT
    {
        /// <summary>
        /// SHA-1 of the UTF-8 text, in Base64 (the DigestValue of the Reference).
        /// </summary>
        internal static string CreateDigest(string cadena)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(cadena)));
            }
        }

        /// <summary>
        /// RSA-SHA1 with PKCS#1 v1.5 padding over the UTF-8 text of SignedInfo, with the private key
        /// of the FIEL certificate, in Base64 (the SignatureValue).
        /// </summary>
        internal static string Sign(string signedInfo, X509Certificate2 certificate)
        {
            using (var rsa = certificate.GetRSAPrivateKey())
            {
                return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(signedInfo), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            }
        }
    }
}
