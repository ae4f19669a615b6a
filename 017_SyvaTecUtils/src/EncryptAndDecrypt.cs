/*
 * Converts strings to and from Base64 ciphertext. The key is derived by hashing
 * DEFAULT_ENCRYPTION_KEY with SHA-512, and the byte work is handed to the byte-array Encrypt and
 * Decrypt overloads.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using IxreNex.Logger;

namespace SyvaTec.Utils
{
    public static partial class EncryptAndDecrypt
    {
        private static AesCryptoServiceProvider Cypher;
        private static readonly string DEFAULT_ENCRYPTION_KEY;
        public static string Encrypt(string plainText)
        {
            if (plainText == null) return null;

            byte[] clearTextBytes = Encoding.UTF8.GetBytes(plainText);

            byte[] encryptionKey = Encoding.UTF8.GetBytes(DEFAULT_ENCRYPTION_KEY);
            // Hashing gives a 64-byte key whatever the key string's length; Decrypt repeats the
            // same derivation so both directions use identical key bytes.
            encryptionKey = SHA512.Create().ComputeHash(encryptionKey);

            byte[] encryptedBytes = Encrypt(clearTextBytes, encryptionKey);

            return Convert.ToBase64String(encryptedBytes);
        }

        public static string Decrypt(string encryptedText)
        {
            // Empty input returns null rather than an empty string; text that is not valid Base64
            // makes FromBase64String throw FormatException.
            if (string.IsNullOrEmpty(encryptedText)) return null;

            byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);

            byte[] encryptionKey = Encoding.UTF8.GetBytes(DEFAULT_ENCRYPTION_KEY);
            encryptionKey = SHA512.Create().ComputeHash(encryptionKey);

            byte[] clearTextBytes = Decrypt(encryptedTextBytes, encryptionKey);

            return Encoding.UTF8.GetString(clearTextBytes);
        }

        static EncryptAndDecrypt()
        {
            DEFAULT_ENCRYPTION_KEY = "<ENCRYPTION_KEY>";
        }



    }
}
