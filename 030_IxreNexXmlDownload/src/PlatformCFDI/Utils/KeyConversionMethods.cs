using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto.Parameters;
using System.Linq;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    /// <summary>
    /// Key conversion methods between .NET and BouncyCastle
    /// </summary>
    public static class KeyConversionMethods
    {

        /// <summary>
        /// Exports this public key to Base64 CSR blob format.
        /// </summary>
        /// <param name="publicKey">The public key.</param>
        /// <returns>Base64 CSR blob</returns>
        public static string PublicKeyToBase64(this RSAParameters publicKey)
        {
            RsaKeyParameters bcKeyParams = 
                PublicKeyRSAPArameterToRSAKeyParameter(publicKey);

            using (StringWriter sw = new StringWriter())
            {
                PemWriter pw = new PemWriter(sw);
                pw.WriteObject(bcKeyParams);
                // WriteObject has already written the whole PEM block into sw, so its text is the
                // complete result.
                return sw.ToString();
            }
        }

        /// <summary>
        /// Imports the public key from Base64 CSR blob format.
        /// </summary>
        /// <param name="publicKeyString">The public key string.</param>
        /// <returns>RSAParameters public key</returns>
        public static RSAParameters PublicKeyFromBase64(this string publicKeyString)
        {
            publicKeyString.Validate("publicKeyString");

            try
            {
                using (StringReader sr = new StringReader(publicKeyString))
                {
                    PemReader p = new PemReader(sr);

                    // A PEM object that isn't an RSA key fails this cast, and the catch below
                    // reports that as a FormatException.
                    RsaKeyParameters key = (RsaKeyParameters)(AsymmetricKeyParameter)p.ReadObject();

                    return PublicKeyRSAKeyParametersToRSAParameters(key);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading, casting or converting reaches callers only as
                // FormatException, with the cause kept as the inner exception.
                throw new FormatException("Base 64 public key is bad formed or corrupted.", ex);
            }
        }

        /// <summary>
        /// Convert PublicKey .NET RSAParameters in PublicKey BouncyCastle RsaKeyParameters format
        /// </summary>
        /// <returns>PublicKey BouncyCastle RsaKeyParameters format</returns>
        public static RsaKeyParameters PublicKeyRSAPArameterToRSAKeyParameter(this RSAParameters publicKey)
        {
            publicKey.CheckPublicKey();

            // Sign 1 reads the bytes as an unsigned big-endian magnitude, so a modulus whose top
            // bit is set is not taken as negative.
            BigInteger modulus = new BigInteger(1, publicKey.Modulus);

            BigInteger exponent = new BigInteger(publicKey.Exponent);

            // false marks these parameters as a public key.
            return new RsaKeyParameters(false, modulus, exponent);

        }

        /// <summary>
        /// Convert PublicKey BouncyCastle RsaKeyParameters in PublicKey .NET RSAParameters format
        /// </summary>
        /// <returns>PublicKey System.Security.Cryptography RSAParameter format</returns>
        public static RSAParameters PublicKeyRSAKeyParametersToRSAParameters(this RsaKeyParameters publicKey)
        {
            publicKey.CheckPublicKey();

            RSAParameters rsaParameters = new RSAParameters
            {
                Modulus = publicKey.Modulus.ToByteArrayUnsigned(),
                Exponent = publicKey.Exponent.ToByteArrayUnsigned()
            };

            return rsaParameters;

        }

        /// <summary>
        /// Convert PrivateKey BouncyCastle RsaPrivateCrtKeyParameters in PrivateKey(CRT format) .NET RSAParameters  format
        /// </summary>
        /// <returns>PrivateKey .NET RSAParameter format</returns>
        public static RSAParameters RsaPrivateCrtKeyParametersToRSAParameters(this RsaPrivateCrtKeyParameters privStruct)
        {
            privStruct.ValidateNull("RsaPrivateCrtKeyParameters");

            RSAParameters rp = new RSAParameters();

            // Convert privateStruct values to rp values
            rp.Modulus = privStruct.Modulus.ToByteArrayUnsigned();
            rp.Exponent = privStruct.PublicExponent.ToByteArrayUnsigned();
            rp.P = privStruct.P.ToByteArrayUnsigned();
            rp.Q = privStruct.Q.ToByteArrayUnsigned();
            // ToByteArrayUnsigned drops leading zero bytes, but .NET expects D to be as long as
            // Modulus and DP, DQ and InverseQ to be as long as P and Q. A value that happens to
            // start with a zero byte is padded back to that length here.
            rp.D = ConvertRSAParametersField(privStruct.Exponent, rp.Modulus.Length);
            rp.DP = ConvertRSAParametersField(privStruct.DP, rp.P.Length);
            rp.DQ = ConvertRSAParametersField(privStruct.DQ, rp.Q.Length);
            rp.InverseQ = ConvertRSAParametersField(privStruct.QInv, rp.Q.Length);
            return rp;

        }

        /// <summary>
        /// Adjust size for .NET CRT Parameters
        /// </summary>
        /// <param name="n"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        private static byte[] ConvertRSAParametersField(BigInteger n, int size)
        {
            byte[] bs = n.ToByteArrayUnsigned();

            if (bs.Length == size)
                return bs;

            // A value longer than the target can't be represented without losing bytes, so this
            // throws instead of truncating.
            if (bs.Length > size)
                throw new ArgumentException("Specified size too small", "size");

            byte[] padded = new byte[size];
            // Right-align the value in the zero-filled buffer so the big-endian number keeps its
            // value. For example, a 127-byte D with size 128 is copied to index 1 and padded[0]
            // stays 0.
            Array.Copy(bs, 0, padded, size - bs.Length, bs.Length);
            return padded;
        }
    }
}
