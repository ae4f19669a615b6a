using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ComponenteFiscal.Utilities
{
    class KeyUtil
    {
        /// <summary>
        /// La llave corresponde al certificado cuando el módulo y el exponente de su parte pública
        /// son los de la llave pública del .cer.
        /// </summary>
        public static bool MatchesCerKey(byte[] cer, RSACryptoServiceProvider rsa)
        {
            using (RSA publica = new X509Certificate2(cer).GetRSAPublicKey())
            {
                RSAParameters delCer = publica.ExportParameters(false);
                RSAParameters deLaLlave = rsa.ExportParameters(false);
                return delCer.Modulus.SequenceEqual(deLaLlave.Modulus) && delCer.Exponent.SequenceEqual(deLaLlave.Exponent);
            }
        }
    }
}
