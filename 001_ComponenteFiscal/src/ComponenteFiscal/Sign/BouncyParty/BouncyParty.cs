using ComponenteFiscal.Domain;
using ComponenteFiscal.Interfaces;
using ComponenteFiscal.Utilities;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ComponenteFiscal.Sign.BouncyParty
{
    /// <summary>
    /// Signer sobre BouncyCastle: arma el PFX con el .cer y la llave PKCS#8 cifrada (.key) y firma
    /// como ChilkatParty (RSA con SHA-1, Base64).
    /// </summary>
    class BouncyParty : ISigner, IComparer
    {
        public bool IsValue(string value)
        {
            return value == "BouncyParty";
        }

        public string Sign(byte[] cer, byte[] key, string password, string strToSign)
        {
            try
            {
                X509Certificate2 certificado = new X509Certificate2(GetPFX(cer, key, password), password, X509KeyStorageFlags.Exportable);
                RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)certificado.PrivateKey;

                if (!KeyUtil.MatchesCerKey(cer, rsa))
                {
                    throw new InternalException("El archivo KEY no corresponde con el archivo CER ", 157);
                }
                return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(strToSign), new SHA1CryptoServiceProvider()));
            }
            catch (InternalException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Una contraseña incorrecta hace fallar el descifrado de la llave.
                throw new InternalException(e, "Error al Sellar la solicitud. Verifique el Certificado ó la contraseña.", 156);
            }
        }

        /// <summary>
        /// PFX protegido con la misma contraseña que la llave, con el certificado y su llave bajo un
        /// mismo alias.
        /// </summary>
        internal static byte[] GetPFX(byte[] rawcert, byte[] rawKey, string password)
        {
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter llave = PrivateKeyFactory.DecryptKey(password.ToCharArray(), rawKey);
            X509CertificateEntry certificado = new X509CertificateEntry(new X509CertificateParser().ReadCertificate(rawcert));

            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("fiel", new AsymmetricKeyEntry(llave), new[] { certificado });

            using (var ms = new MemoryStream())
            {
                store.Save(ms, password.ToCharArray(), new SecureRandom());
                return ms.ToArray();
            }
        }
    }
}
