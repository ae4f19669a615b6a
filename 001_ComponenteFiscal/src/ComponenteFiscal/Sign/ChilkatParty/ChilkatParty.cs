/*
 * Signs a string with RSA and SHA-1 and returns the signature in Base64. It builds an exportable
 * X509Certificate2 from the bytes ChilkatUtility.GetPFX returns for the certificate, key and
 * password. It then checks with KeyUtil.MatchesCerKey that the private key belongs to the
 * certificate, and signs the UTF-8 bytes of the text.
 */
using ComponenteFiscal.Domain;
using ComponenteFiscal.Interfaces;
using ComponenteFiscal.Utilities;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ComponenteFiscal.Sign.ChilkatParty
{
    class ChilkatParty : ISigner, IComparer
    {
        /// <summary>
        /// Exact, case-sensitive match on the name that SignFactory uses as its default signer.
        /// </summary>
        public bool IsValue(string value)
        {
            return value == "ChilkatParty";
        }

        public string Sign(byte[] cer, byte[] key, string password, string strToSign)
        {
            try
            {
                X509Certificate2 certificado = new System.Security.Cryptography.X509Certificates.X509Certificate2(ChilkatUtility.GetPFX((byte[])cer.Clone(), (byte[])key.Clone(), password), password, X509KeyStorageFlags.Exportable);
                RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)certificado.PrivateKey;

                var cerMatches = KeyUtil.MatchesCerKey(cer, rsa);

                if (!cerMatches)
                {
                    // This is thrown inside the try, so the catch below wraps it again: callers
                    // see code 156 with this exception as the inner one, not code 157.
                    throw new InternalException("El archivo KEY no corresponde con el archivo CER ", 157);
                }
                return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(strToSign), new SHA1CryptoServiceProvider()));
            }
            catch (Exception e)
            {
                throw new InternalException(e, "Error al Sellar la solicitud. Verifique el Certificado ó la contraseña.", 156);
            }
        }
    }
}
