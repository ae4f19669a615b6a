/*
 * Encrypts and decrypts byte arrays with AES under a key supplied by the caller. Encrypt writes a
 * fresh random IV ahead of the ciphertext, and Decrypt splits that IV back off before decrypting,
 * so Decrypt expects input laid out the way Encrypt produces it.
 */
using System;
using System.IO;
using System.Security.Cryptography;


namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{

    internal class AESEncryption
    {
        public byte[] Encrypt(byte[] toEncrypt, byte[] key)
        {
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                // A new IV on each call makes the same plaintext and key give different output.
                aes.GenerateIV();
                aes.Key = key;
                using (MemoryStream ms = new MemoryStream())
                {
                    // The IV is written unencrypted before the CryptoStream is attached, so the
                    // output starts with the 16 IV bytes.
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cryptoStream = new CryptoStream(ms, aes.CreateEncryptor(),
                             CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(toEncrypt, 0, toEncrypt.Length);
                        // Writes the padded final block before ms is read.
                        cryptoStream.FlushFinalBlock();
                    }

                    return ms.ToArray();
                }
            }
        }

        public byte[] Decrypt(byte[] toDecrypt, byte[] key)
        {
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                //Pull out Initial Vector
                int ivSize = aes.BlockSize/8;

                // AES BlockSize is 128 bits, so ivSize is 16 bytes.
                if (toDecrypt.Length < ivSize)
                    throw new CryptographicException("IV not found.");

                var iv = new byte[ivSize];
                var cipherText = new byte[toDecrypt.Length - iv.Length];

                Array.Copy(toDecrypt, 0, iv, 0, iv.Length);
                Array.Copy(toDecrypt, iv.Length, cipherText, 0, toDecrypt.Length - iv.Length);

                aes.IV = iv;
                aes.Key = key;

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(ms, aes.CreateDecryptor(),
                             CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(cipherText, 0, cipherText.Length);
                        cryptoStream.FlushFinalBlock();
                        return ms.ToArray();
                    }
                }
            }
        }
    }
}
