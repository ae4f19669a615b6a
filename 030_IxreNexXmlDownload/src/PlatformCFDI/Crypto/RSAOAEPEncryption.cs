/*
 * Encrypts bytes with an RSA public key through a RSACryptoServiceProvider created and disposed
 * within one call.
 */
using System.Security.Cryptography;

namespace IxreNex.XmlDownload.PlatformCFDI.Crypto
{
    internal class RSAOAEPEncryption
    {
        public RSAOAEPEncryption()
        {
            zsfggsebh.ivebcqhpr();
        }

        public byte[] Encrypt(byte[] toEncrypt, RSAParameters publicKey)
        {
            lifblecri.bjrwvwquk();
            using (var cryptoServiceProvider = new RSACryptoServiceProvider())
            {
                cryptoServiceProvider.PersistKeyInCsp = junpqpovm.chyicbmao(-594934785) != 0;
                cryptoServiceProvider.ImportParameters(publicKey);
                // A true bool means OAEP with SHA-1 and false means PKCS#1 v1.5, so the padding
                // rests on the runtime value compared with zero.
                return cryptoServiceProvider.Encrypt(toEncrypt, rgevveyxo.nnodjwwnm(971234951) != 0);
            }
        }
    }
}
