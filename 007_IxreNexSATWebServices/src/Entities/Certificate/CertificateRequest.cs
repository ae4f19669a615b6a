/*
 * Carries an encrypted private key, certificate and passphrase as strings, plus the name of the
 * wrapping algorithm applied to them.
 */
namespace IxreNex.SATWebServices.Entities.Certificate
{
    public class CertificateRequest
    {
        public string EncryptedPrivateKey { get; set; }

        public string EncryptedCertificate { get; set; }

        public string EncryptedPassPhrase { get; set; }

        public string WrappingAlgorithmType { get; set; }
    }
}
