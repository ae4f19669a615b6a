using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace IxreNex.Tests
{
    /// <summary>
    /// A FIEL made for a test: a self-signed certificate whose subject carries the RFC the way SAT
    /// certificates do (x500UniqueIdentifier "RFC / RFC del representante", serialNumber " / CURP",
    /// certificate number as ASCII digits in the serial) and its RSA key as a password-encrypted
    /// PKCS#8 .key, both written to a temporary folder.
    /// </summary>
    public sealed class TestFiel : IDisposable
    {
        /// <summary>
        /// The serial is built from these ASCII digits, not from their numeric value.
        /// </summary>
        public const string Numero = "30001000000500003416";

        public string Folder { get; }
        public string CerPath { get; }
        public string KeyPath { get; }
        public byte[] Cer { get; }
        public byte[] Key { get; }
        public string Password { get; }

        public TestFiel(string rfc, string password, DateTime notBefore, DateTime notAfter)
        {
            var random = new SecureRandom();
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();

            var oids = new List<DerObjectIdentifier> { X509Name.CN, X509Name.O, X509Name.UniqueIdentifier, X509Name.SerialNumber };
            // Paired by position with the OIDs above, so both lists must keep the same order and
            // length.
            var values = new List<string> { "EMPRESA DE PRUEBA SA DE CV", "EMPRESA DE PRUEBA SA DE CV", rfc + " / XAXX010101000", " / XEXX010101HNEXXXA4" };
            var subject = new X509Name(oids, values);

            var certificateGenerator = new X509V3CertificateGenerator();
            // Sign 1 keeps the serial positive; each digit becomes one byte, so "30" gives bytes
            // 0x33 0x30.
            certificateGenerator.SetSerialNumber(new BigInteger(1, Encoding.ASCII.GetBytes(Numero)));
            certificateGenerator.SetIssuerDN(subject);
            certificateGenerator.SetSubjectDN(subject);
            // Certificate times are UTC; a Local or Unspecified DateTime is shifted from local
            // time here.
            certificateGenerator.SetNotBefore(notBefore.ToUniversalTime());
            certificateGenerator.SetNotAfter(notAfter.ToUniversalTime());
            certificateGenerator.SetPublicKey(pair.Public);
            Cer = certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private, random)).GetEncoded();

            Password = password;
            // An 8-byte salt with 2048 iterations for the PBE encryption of the PKCS#8 key.
            var salt = new byte[8];
            random.NextBytes(salt);
            Key = EncryptedPrivateKeyInfoFactory.CreateEncryptedPrivateKeyInfo("PBEWithSHAAnd3-KeyTripleDES-CBC", password.ToCharArray(), salt, 2048, PrivateKeyInfoFactory.CreatePrivateKeyInfo(pair.Private)).GetEncoded();

            // A GUID per instance keeps tests running side by side from sharing or deleting each
            // other's files.
            Folder = Path.Combine(Path.GetTempPath(), "fiel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            CerPath = Path.Combine(Folder, rfc + ".cer");
            KeyPath = Path.Combine(Folder, rfc + ".key");
            File.WriteAllBytes(CerPath, Cer);
            File.WriteAllBytes(KeyPath, Key);
        }

        /// <summary>Valid from yesterday for four years.</summary>
        public static TestFiel Vigente(string rfc, string password = "12345678a")
        {
            // Starting a day back keeps the certificate already valid despite clock or time-zone
            // differences.
            return new TestFiel(rfc, password, DateTime.Now.AddDays(-1), DateTime.Now.AddYears(4));
        }

        public void Dispose()
        {
            // Recursive, so the .cer and .key go with the folder.
            Directory.Delete(Folder, true);
        }
    }
}
