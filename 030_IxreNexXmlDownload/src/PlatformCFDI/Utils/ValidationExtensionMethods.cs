using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    public static class ValidationExtensionMethods
    {
        /// <summary>
        /// Validates that the byte array is not null, not empty
        /// </summary>
        /// <param name="arrayBytes">array to validate</param>
        /// <param name="paramName">Custom param name</param>
        /// <exception cref="System.ArgumentNullException">Throws if null</exception>
        public static void Validate(this byte[] arrayBytes, string paramName = "arrayBytes")
        {
            // Empty arrays are rejected too, with ArgumentNullException rather than
            // ArgumentException.
            if (arrayBytes == null || arrayBytes.Length == 0)
            {
                throw new ArgumentNullException(paramName);
            }
        }


        /// <summary>
        /// Validates that the input is not null
        /// </summary>
        /// <param name="input"> string</param>
        /// <param name="paramName">Name if the given argument</param>
        /// <exception cref="System.ArgumentNullException" />
        public static void Validate(this string toValidate, string paramName = "text string")
        {
            // An empty string also throws ArgumentNullException. A whitespace-only string passes.
            if (string.IsNullOrEmpty(toValidate))
            {
                throw new ArgumentNullException(paramName);
            }
        }

        /// <summary>
        /// Validates that the input is not null and also validates maximum lenght
        /// </summary>
        /// <param name="toValidate">The input text string</param>
        /// <param name="maxLength">the maximun lenght to validate</param>
        /// <param name="paramName">the parameter name of input text</param>
        public static void ValidateMaxLength(this string toValidate, int maxLength, string paramName = "text string")
        {
            if (string.IsNullOrEmpty(toValidate))
            {
                throw new ArgumentNullException(paramName);
            }
            // The limit is inclusive: with maxLength 13, a 13-character string passes and a
            // 14-character one throws.
            if (toValidate.Length > maxLength)
            {
                throw new ArgumentException("Argument exceeds the maximun length." + maxLength, paramName);
            }
        }

        /// <summary>
        /// Validates that the input is not null
        /// </summary>
        /// <param name="toValidate">object to test for null</param>
        /// <param name="paramName">param name of function</param>
        public static void ValidateNull(this object toValidate, string parametername = null)
        {
            if (toValidate == null)
            {
                throw new ArgumentNullException(string.IsNullOrEmpty(parametername) ? nameof(toValidate) : parametername);
            }
        }

        /// <summary>
        /// Validates if the AsymmetricEncryptionAlgorithm is defined as enum value
        /// </summary>
        /// <param name="algorithm">AsymtrichEncryptionAlgorithm enum containing the incoming algorithm</param>
        /// <exception cref="NotSupportedException"></exception>
        public static void ValidateIfIsInRange(this AsymmetricEncryptionAlgorithm algorithm)
        {
            // Enum.IsDefined is false for integers cast to the enum that match no member.
            if (!Enum.IsDefined(typeof(AsymmetricEncryptionAlgorithm), algorithm))
                throw new NotSupportedException("AsymmetricEncryptionAlgorithm: " + algorithm + " not supported.");
        }

        /// <summary>
        /// Generic method to validate if a specific argument is a valid enum
        /// </summary>
        /// <param name="enumtoValidate">The enum as argument to be tested</param>
        /// <param name="enumname">name of enum argument</param>
        /// <exception cref="NotSupportedException"></exception>
        public static void ValidateIfIsInRange(this Enum enumtoValidate, string enumname = "enum")
        {
            // A null argument throws NullReferenceException from GetType before the check. For
            // flag enums, combined values not declared as members are rejected.
            if (!Enum.IsDefined(enumtoValidate.GetType(), enumtoValidate))
                throw new NotSupportedException(enumname + ": " + enumtoValidate + " not supported.");
        }

        public static RSAParameters CheckPublicKey(this RSAParameters publicKey)
        {
            // Only presence is checked; the sizes and values of Exponent and Modulus are not.
            if (publicKey.Exponent == null || publicKey.Exponent.Length == 0 ||
               publicKey.Modulus == null || publicKey.Modulus.Length == 0)
            {
                throw new ArgumentException("The specified RSA parameters are not valid; both Exponent and Modulus are required fields.", nameof(publicKey));
            }

            return publicKey;
        }


        public static RsaKeyParameters CheckPublicKey(this RsaKeyParameters publicKey)
        {
            // Only null is rejected; the key contents are not inspected.
            if (publicKey == null)
            {
                throw new ArgumentException("The specified RSA parameters are not valid; both Exponent and Modulus are required fields.", nameof(publicKey));
            }

            return publicKey;
        }

        /// <summary>
        /// Performs a simple RFC validation using primary regex validation
        /// </summary>
        /// <param name="rfc">input string</param>
        /// <exception cref="ArgumentException" />
        public static string ValidateRFC(this string rfc)
        {
            rfc.Validate("rfc");
            // Hyphens and spaces are removed before matching, so "ABC-010101 XY1" passes. Input
            // made only of them becomes empty and throws ArgumentException.
            rfc = rfc.Replace("-", "").Replace(" ", "");
            // Matching is done on the upper-cased text, so lowercase input passes and is returned
            // upper-cased.
            if (string.IsNullOrEmpty(rfc) || !Regex.IsMatch(rfc.ToUpper(), @"^([A-Z&Ñ]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A])$"))
            {
                throw new ArgumentException("RFC is bad formed.", "rfc");
            }

            return rfc.ToUpper();
        }

        /// <summary>
        /// Helper for easy Base64 parsing
        /// </summary>
        /// <param name="base64String">input string In Base64</param>
        /// <returns>byte[] containing the parse string</returns>
        public static byte[] FromBase64String(this string base64String)
        {
            return Convert.FromBase64String(base64String);
        }

        public static System.Xml.XmlDocument ParseToXmlDocument(this string xmlString)
        {
            System.Xml.XmlDocument result = new XmlDocument();
            // A null resolver stops external DTDs and entities from being fetched while loading.
            result.XmlResolver = null;
            try
            {
                result.LoadXml(xmlString);
            }
            catch (XmlException)
            {
                // Only XmlException is converted, and the original exception is not kept as inner
                // exception.
                throw new ArgumentException("Input XML is bad formed.");
            }

            return result;

        }

        /// <summary>
        /// Argument order matters: the hash input is Base64 of the private key followed by Base64
        /// of the public key. The name is 64 lowercase hex characters from the 32-byte SHA-256
        /// hash.
        /// </summary>
        public static string BuildCertificateName(this byte[] publickey, byte[] privateKey)
        {
            var sha256 = new SHA256Managed();
            var publickeyAndPrivateKey = Encoding.UTF8.GetBytes(Convert.ToBase64String(privateKey) + Convert.ToBase64String(publickey));
            return HexaDecimal(sha256.ComputeHash(publickeyAndPrivateKey), false);
        }


        static string HexaDecimal(byte[] bytes, bool upperCase)
        {
            // Two hex digits per byte, e.g. byte 10 becomes "0a", or "0A" when upperCase is true.
            var result = new StringBuilder(bytes.Length * 2);
            for (var i = 0; i < bytes.Length; i++)
                result.Append(bytes[i].ToString(upperCase ? "X2" : "x2"));
            return result.ToString();
        }

        public static Guid ValidateGuid(this Guid toValidate, string parametername = null)
        {
            // Guid.Empty is treated as a missing value and reported as ArgumentNullException.
            if (toValidate == (Guid.Empty))
            {
                throw new ArgumentNullException(string.IsNullOrEmpty(parametername) ? nameof(toValidate) : parametername);
            }
            return toValidate;
        }


    }
}
