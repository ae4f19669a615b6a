using System.IO;
using System.Security.Cryptography;

namespace SyvaTec.Utils
{
    public static partial class EncryptAndDecrypt
    {
        // La llave que llega es el SHA-512 de la clave (64 bytes): los primeros 32 son la llave AES
        // y los 16 siguientes el vector inicial.
        private const int KEY_SIZE = 32;
        private const int IV_SIZE = 16;

        internal static byte[] Encrypt(byte[] clearData, byte[] key)
        {
            Cypher = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            // Only bytes 0–47 of the key are read: 0–31 form the AES key and 32–47 the IV. A key
            // shorter than 48 bytes makes Array.Copy throw.
            using (ICryptoTransform encryptor = Cypher.CreateEncryptor(Slice(key, 0, KEY_SIZE), Slice(key, KEY_SIZE, IV_SIZE)))
            {
                return Transform(clearData, encryptor);
            }
        }

        /// <summary>
        /// Throws CryptographicException when the data was not encrypted with this key.
        /// </summary>
        internal static byte[] Decrypt(byte[] encryptedData, byte[] key)
        {
            Cypher = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            using (ICryptoTransform decryptor = Cypher.CreateDecryptor(Slice(key, 0, KEY_SIZE), Slice(key, KEY_SIZE, IV_SIZE)))
            {
                return Transform(encryptedData, decryptor);
            }
        }

        /// <summary>
        /// PKCS7 always adds padding, so 5 clear bytes give 16 encrypted bytes, 16 give 32, and
        /// empty input gives 16.
        /// </summary>
        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(data, 0, data.Length);
                    // FlushFinalBlock writes the padded last block. It must run before ToArray,
                    // and ToArray still works after disposal closes the MemoryStream.
                    cryptoStream.FlushFinalBlock();
                }
                return memoryStream.ToArray();
            }
        }

        private static byte[] Slice(byte[] source, int offset, int count)
        {
            var result = new byte[count];
            System.Array.Copy(source, offset, result, 0, count);
            return result;
        }
    }
}
