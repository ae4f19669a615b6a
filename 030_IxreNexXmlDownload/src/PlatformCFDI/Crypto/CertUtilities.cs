/*
 * Builds a PKCS#12 (PFX) blob from a Base64 DER certificate and a Base64 encrypted private key.
 * .NET parses the certificate and BouncyCastle decrypts the key and writes the store. One password
 * decrypts the key, protects the PFX and drives the final conversion. Any exception along the way
 * yields null.
 */
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace IxreNex.XmlDownload.PlatformCFDI.Crypto
{
    internal class CertUtilities
    {
        public CertUtilities()
        {
            krepwdiok.khiosmdhq();
        }

        public static byte[] CerKey2Pfx(string cerText, string keyText, string keyPass)
        {
            try
            {
                kyjfgoyjg.tofoazdpp();
                byte[] res = null;
                var cert = new X509Certificate2(Convert.FromBase64String(cerText));
                // DecryptKey expects an encrypted PKCS#8 structure, so a wrong password or another
                // key format throws here and the method ends in the null return.
                var key = PrivateKeyFactory.DecryptKey(keyPass.ToCharArray(), Convert.FromBase64String(keyText));
                var certEntry = new Org.BouncyCastle.X509.X509Certificate(DotNetUtilities.FromX509Certificate(cert).CertificateStructure);
                var chainEntries = new X509CertificateEntry[wsetlokwc.ycevuwuzx(-1408418038)];
                chainEntries[zooihptfx.jfavazaqv(-1682431639)] = new X509CertificateEntry(certEntry);

                var store = new Pkcs12Store();
                store.SetKeyEntry(tgdkpvvtz.xxzpgjvzz(-262316002), new AsymmetricKeyEntry(key), chainEntries);
                using (var stream = new MemoryStream())
                {
                    store.Save(stream, keyPass.ToCharArray(), new SecureRandom());
                    res = stream.ToArray();
                }

                // BouncyCastle can write indefinite-length BER, and this call re-encodes the saved
                // store into definite-length form.
                return Pkcs12Utilities.ConvertToDefiniteLength(res, keyPass.ToCharArray());
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
