using System.Security.Cryptography;
using IxreNex.XmlDownload.PlatformCFDI.Crypto;


namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    /// <summary>
    /// Public entry point: wraps AES and RSA failures in CryptographicException with a short
    /// context message.
    /// </summary>
    public class CryptoUtils
    {
        private AESEncryption _symetricEncryption;

        /// <summary>
        /// Generate a Random Number for a given length
        /// </summary>
        /// <param name="length">Desired length of random number</param>
        /// <returns>byte stream</returns>
        public static byte[] GenerateRandomNumber(int length)
        {
            // Uses the cryptographic RNG, not System.Random, because the bytes become key
            // material.
            using (RNGCryptoServiceProvider randomNumberGenerator = new RNGCryptoServiceProvider())
            {
                var randomNumber = new byte[length];
                randomNumberGenerator.GetBytes(randomNumber);
                return randomNumber;
            }
        }

        /// <summary>
        /// Generate a Random session Key
        /// </summary>
        /// <param name="keyLength">Specify desired session key length</param>
        /// <returns>byte array</returns>
        public byte[] GenerateSessionKey(int keyLength = 32)
        {
            // Zero would produce an empty key and a negative length would fail in the array
            // allocation, so both are refused up front.
            if (keyLength <= 0)
            {
                throw new System.NotSupportedException("key Length must be a positive value.");
            }
            return GenerateRandomNumber(keyLength);
        }

        /// <summary>
        /// Encrypt the Given text/data with the generated sessional key and return encrypted text
        /// </summary>
        /// <param name="toEncrypt">Data to be encrypted</param>
        /// <param name="sessionKey">Session Key for encryption using AES algorithm</param>
        /// <returns>encrypted byte stream</returns>
        public byte[] Encrypt(byte[] toEncrypt, byte[] sessionKey)
        {
            // Only CryptographicException is rewrapped; validation and other exceptions pass
            // through unchanged.
            try
            {
                toEncrypt.Validate("cipher text");
                sessionKey.Validate("Session Key");
                return _symetricEncryption.Encrypt(toEncrypt, sessionKey);
            }
            catch (CryptographicException cryptoExcep)
            {
                throw new CryptographicException("Error encrypting", cryptoExcep);
            }
        }

        /// <summary>
        /// Decrypt the Given text/data with the given session key using AES algorithm.
        /// </summary>
        /// <param name="toDecrypt">Encrypted data to be decrypted.</param>
        /// <param name="sessionKey">Using the given session key, decrypt the data.</param>
        /// <returns>Original Data</returns>
        public byte[] Decrypt(byte[] toDecrypt, byte[] sessionKey)
        {
            try
            {
                toDecrypt.Validate("cipher text");
                sessionKey.Validate("Session Key");

                // Expects the IV-prefixed layout that Encrypt produces.
                return _symetricEncryption.Decrypt(toDecrypt, sessionKey);
            }
            catch (CryptographicException cryptoExcep)
            {
                throw new CryptographicException("Error decrypting", cryptoExcep);
            }
        }

        /// <summary>
        /// Using the supplied public key, encrypt the shared symetric key using RSA algorithm.
        /// </summary>
        /// <returns>Encrypted Strem.</returns>
        public byte[] WrapKey(byte[] sessionKey, RSAParameters publicKey, AsymmetricEncryptionAlgorithm algorithm = AsymmetricEncryptionAlgorithm.RSA_OAEP_256)
        {
            // These checks run outside the try block, so their exceptions are not rewrapped as
            // "Error wrapping key."
            publicKey.CheckPublicKey();
            sessionKey.Validate("Session Key");

            try
            {
                var asymmetricEncryption = new RSAOAEP256Encryption();
                return asymmetricEncryption.Encrypt(sessionKey, publicKey);
            }
            catch (CryptographicException cryptoExcep)
            {
                throw new CryptographicException("Error wrapping key.", cryptoExcep);
            }
        }

        public CryptoUtils()
        {
            _symetricEncryption = new AESEncryption();
        }
    }
}
