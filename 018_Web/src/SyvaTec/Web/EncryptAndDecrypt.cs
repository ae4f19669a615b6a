/*
 * Provides two pairs of string encryption helpers. Encrypt and Decrypt use Rijndael in CBC mode
 * with a 32-byte key derived from PasswordHash and SaltKey and an IV taken from VIKey, and they
 * exchange text as Base64. CatalogsAndConfig uses this pair for config.dat. EncryptKey and
 * DecryptKey hash DEFAULT_ENCRYPTION_KEY with SHA-512 and pass the byte work to the Utils
 * namespace's EncryptAndDecrypt.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace SyvaTec.Web
{
    partial class EncryptAndDecrypt
    {
        private static readonly string PasswordHash = "PASSWORD_PLACEHOLDER";
        private static readonly string SaltKey = "SALT_PLACEHOLDER";
        private static readonly string VIKey = "IV_PLACEHOLDER16";
        static AesCryptoServiceProvider Cypher;

        public static String Encrypt(String plainText)
        {

            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // Rfc2898DeriveBytes, given the ASCII bytes of the salt, yields 32 bytes: an AES-256
            // key. Decrypt repeats the same derivation, so PasswordHash and SaltKey must match on
            // both sides. The IV is the ASCII bytes of VIKey, which must be 16 bytes long to match
            // the block size.
            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            // Zero padding fills the last block with 0x00 bytes: for example, 5 bytes of UTF-8
            // become one 16-byte block ending in 11 zeros. Decrypt removes these zeros by trimming
            // NUL characters.
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

            byte[] cipherTextBytes;

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // FlushFinalBlock writes the padded last block before the stream's bytes are
                    // copied out.
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static String Decrypt(String encryptedText)
        {

            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);

            byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            // With Padding set to None, the zero fill stays in the output. A buffer the size of
            // the ciphertext is enough because the output never exceeds the input here. The final
            // TrimEnd strips those zeros, so a plaintext that itself ended in NUL characters comes
            // back without them.
            var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.None };
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
            var memoryStream = new MemoryStream(cipherTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            int decryptedByteCount = 0, bytesRead;
            // CryptoStream.Read may return fewer bytes than requested, so the loop keeps reading
            // until Read returns 0.
            while ((bytesRead = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                decryptedByteCount += bytesRead;
            memoryStream.Close();
            cryptoStream.Close();
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }


        private static readonly string DEFAULT_ENCRYPTION_KEY = "DEFAULT_KEY_PLACEHOLDER";

        /// <summary>
        /// Encriptar una cadena con una clave por default
        /// </summary>
        /// <param name="plainText">Cadena</param>
        public static string EncryptKey(string plainText)
        {
            byte[] bytesClearData, bytesKey, bytesEncrypted;
            // A null input is returned as null. The SHA-512 hash of the key text gives 64 bytes,
            // which are passed along with the data to the Utils class.
            if (plainText == null) return null;
            bytesClearData = Encoding.UTF8.GetBytes(plainText);
            bytesKey = Encoding.UTF8.GetBytes(DEFAULT_ENCRYPTION_KEY);
            bytesKey = SHA512.Create().ComputeHash(bytesKey);
            bytesEncrypted = SyvaTec.Utils.EncryptAndDecrypt.Encrypt(bytesClearData, bytesKey);
            return Convert.ToBase64String(bytesEncrypted);
        }

        /// <summary>
        /// Desencriptar una cadena con clave por default
        /// </summary>
        /// <param name="encryptedText">Cadena encriptada</param>
        public static string DecryptKey(string encryptedText)
        {
            byte[] bytesClearData, bytesKey, bytesDecrypted;
            // Mirrors EncryptKey and uses the same hashed key. The input must be valid Base64, or
            // FromBase64String throws.
            if (encryptedText == null) return null;
            bytesClearData = Convert.FromBase64String(encryptedText);
            bytesKey = Encoding.UTF8.GetBytes(DEFAULT_ENCRYPTION_KEY);
            bytesKey = SHA512.Create().ComputeHash(bytesKey);
            bytesDecrypted = SyvaTec.Utils.EncryptAndDecrypt.Decrypt(bytesClearData, bytesKey);
            return Encoding.UTF8.GetString(bytesDecrypted);
        }
    }
}
