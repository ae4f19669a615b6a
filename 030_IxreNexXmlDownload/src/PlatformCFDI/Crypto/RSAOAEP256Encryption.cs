/*
 * Encrypts bytes with an RSA public key, using a new RSACng with OAEP SHA-256 padding that is
 * disposed after each call.
 */
using System.Security.Cryptography;

namespace IxreNex.XmlDownload.PlatformCFDI.Crypto
{
    internal class RSAOAEP256Encryption
    {
        public RSAOAEP256Encryption()
        {
            arcggtqxi.fxfbkbjbx();
        }

        public byte[] Encrypt(byte[] toEncrypt, RSAParameters publicKey)
        {
            nsaihxsru.rzgydomfz();
            using (var cngProvider = new RSACng())
            {
                cngProvider.ImportParameters(publicKey);
                // The input is limited to the key size in bytes minus 66. For a 2048-bit key that
                // is 256 − 66 = 190 bytes, and longer input throws CryptographicException.
                return cngProvider.Encrypt(toEncrypt, RSAEncryptionPadding.OaepSHA256);
            }
        }
    }
}
