using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace IxreNex.Common.Security
{
    public static partial class FileAndFielExtensions
    {
        public static bool ExistsFile(this string value)
        {
            return File.Exists(value);
        }

        /// <summary>
        /// Throws like File.ReadAllBytes when the file can't be read.
        /// </summary>
        public static byte[] ReadAllBytes(string value)
        {
            return File.ReadAllBytes(value);
        }

        /// <summary>
        /// A certificate (Base64 of the .cer) is valid while today falls within its validity dates;
        /// one that can't be read is not valid.
        /// </summary>
        public static bool IsCertificateValid(string certData)
        {
            try
            {
                var certificate = new X509Certificate2(Convert.FromBase64String(certData));
                return DateTime.Now >= certificate.NotBefore && DateTime.Now <= certificate.NotAfter;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
