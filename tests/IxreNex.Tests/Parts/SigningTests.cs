using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ComponenteFiscal;
using ComponenteFiscal.Domain;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// Signing a string with a FIEL through ComponentManager, as the desktop program does when it
    /// saves a company; the signer is the one the settings name (SignerEntity = BouncyParty).
    /// </summary>
    public class SigningTests
    {
        [Fact]
        public void Sign_WithTheRightPassword_GivesABase64SignatureThatVerifiesWithTheCertificate()
        {
            using (var fiel = TestFiel.Vigente("EPR010101AB1"))
            {
                // A new ComponentManager for each call, so no state carries over between
                // signatures.
                ActionResult result = new ComponentManager().Sign(fiel.Cer, fiel.Key, fiel.Password, "demo string");

                Assert.True(result.IsSigned);
                Assert.Equal(Status.Success, result.Status);
                using (RSA rsa = new X509Certificate2(fiel.Cer).GetRSAPublicKey())
                {
                    // The signature is Base64 RSA PKCS#1 v1.5 over SHA-1 of the UTF-8 bytes. The
                    // failed check on another string shows it is bound to its input.
                    Assert.True(rsa.VerifyData(Encoding.UTF8.GetBytes("demo string"), Convert.FromBase64String(result.Signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
                    Assert.False(rsa.VerifyData(Encoding.UTF8.GetBytes("otra cadena"), Convert.FromBase64String(result.Signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
                }
            }
        }

        [Fact]
        public void Sign_WithAWrongPasswordOrTheKeyOfAnotherCertificate_IsNotSignedAndGivesTheComponentsErrorNumber()
        {
            using (var fiel = TestFiel.Vigente("EPR010101AB1"))
            using (var otra = TestFiel.Vigente("OTR020202CD2", fiel.Password))
            {
                ActionResult wrongPassword = new ComponentManager().Sign(fiel.Cer, fiel.Key, "incorrecta", "demo string");
                Assert.False(wrongPassword.IsSigned);
                Assert.Equal(Status.Error, wrongPassword.Status);
                // 156 and 157 are the component's own error codes, compared as they stand.
                Assert.Equal(156, wrongPassword.Error.Code);

                ActionResult foreignKey = new ComponentManager().Sign(fiel.Cer, otra.Key, fiel.Password, "demo string");
                Assert.False(foreignKey.IsSigned);
                Assert.Equal(157, foreignKey.Error.Code);
            }
        }
    }
}
