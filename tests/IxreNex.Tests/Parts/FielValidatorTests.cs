using System;
using ComponenteFiscal.Servicios;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// ComponenteFiscal.Servicios.FielValidator.Validar, which the desktop program runs on the .cer
    /// and .key a user picks for a company.
    /// </summary>
    public class FielValidatorTests
    {
        [Fact]
        public void Validar_AFielOfTheCompanysRfc_IsValidAndGivesItsDatesRfcAndNumber()
        {
            // The certificate starts ten days back so it is already current, and ends four years
            // ahead.
            var inicio = DateTime.Now.AddDays(-10);
            var fin = DateTime.Now.AddYears(4);
            using (var fiel = new TestFiel("EPR010101AB1", "12345678a", inicio, fin))
            {
                // The RFC is passed in lower case. The result is still valid, so the comparison
                // ignores case, and RfcCertificado keeps the certificate's own upper-case form.
                FielValidator.Resultado resultado = FielValidator.Validar(fiel.CerPath, fiel.KeyPath, "epr010101ab1");

                Assert.True(resultado.Valida, resultado.MensajeError);
                Assert.Null(resultado.MensajeError);
                Assert.Equal("EPR010101AB1", resultado.RfcCertificado);
                Assert.Equal(TestFiel.Numero, resultado.NumeroCertificado);
                // Compared within a second, as the certificate's dates need not keep fractions of
                // a second.
                Assert.Equal(inicio, resultado.FechaInicio, TimeSpan.FromSeconds(1));
                Assert.Equal(fin, resultado.FechaFin, TimeSpan.FromSeconds(1));
            }
        }

        [Fact]
        public void Validar_AnExpiredCertificateOrOneOfAnotherRfc_IsNotValidAndSaysWhy()
        {
            // This certificate ended yesterday: it is refused even though its RFC is the
            // company's.
            using (var vencida = new TestFiel("EPR010101AB1", "12345678a", DateTime.Now.AddYears(-4), DateTime.Now.AddDays(-1)))
            using (var ajena = TestFiel.Vigente("OTR020202CD2"))
            {
                FielValidator.Resultado resultado = FielValidator.Validar(vencida.CerPath, vencida.KeyPath, "EPR010101AB1");
                Assert.False(resultado.Valida);
                Assert.Contains("no está vigente", resultado.MensajeError);

                // A certificate of another RFC still reports its own RFC, and the message names
                // both RFCs.
                resultado = FielValidator.Validar(ajena.CerPath, ajena.KeyPath, "EPR010101AB1");
                Assert.False(resultado.Valida);
                Assert.Equal("OTR020202CD2", resultado.RfcCertificado);
                Assert.Contains("OTR020202CD2", resultado.MensajeError);
                Assert.Contains("EPR010101AB1", resultado.MensajeError);
            }
        }

        [Fact]
        public void Validar_AKeyFileThatIsNoEncryptedKey_Throws()
        {
            // The .cer is passed as the key file too, so the key cannot be read.
            using (var fiel = TestFiel.Vigente("EPR010101AB1"))
            {
                // The caller (CompanyConfigService) answers a throw with "Error al leer los archivos".
                Assert.ThrowsAny<Exception>(() => FielValidator.Validar(fiel.CerPath, fiel.CerPath, "EPR010101AB1"));
            }
        }
    }
}
