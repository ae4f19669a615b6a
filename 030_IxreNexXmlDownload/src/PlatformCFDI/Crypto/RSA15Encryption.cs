/*
 * Encrypts bytes with an RSA public key, using a RSACryptoServiceProvider that lives for one call.
 */
using System.Security.Cryptography;

namespace IxreNex.XmlDownload.PlatformCFDI.Crypto
{
    internal class RSA15Encryption
    {
        public RSA15Encryption()
        {
            psmrbqwpz.byzaavckr();
        }

        public byte[] Encrypt(byte[] toEncrypt, RSAParameters publicKey)
        {
            jfaxoowix.tktxquljn();
            using (var cryptoServiceProvider = new RSACryptoServiceProvider())
            {
                cryptoServiceProvider.PersistKeyInCsp = qrbkhswxc.nnvkfffoj(981906626) != 0;
                cryptoServiceProvider.ImportParameters(publicKey);
                // A true bool selects OAEP padding and false selects PKCS#1 v1.5, so the padding
                // depends on the runtime value compared with zero.
                return cryptoServiceProvider.Encrypt(toEncrypt, gwcxaoohe.uspwrozcm(-1767657658) != 0);
            }
        }
    }
}
