namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    /// <summary>
    /// Algoritmo asimétrico con el que se envuelve la llave de transporte (CryptoUtils.WrapKey,
    /// DecryptCertificateRequest.WrappingAlgorithm). No file of the first commit declares it: it
    /// holds the two members its callers name. DecryptCertificateRequest sends the member's number
    /// (X-Algorithm); the platform's numbering is not in the tree.
    /// </summary>
    public enum AsymmetricEncryptionAlgorithm
    {
        RsaPkcs1Padding,
        RSA_OAEP_256
    }
}
