/*
 * Holds a certificate and a key, each as a name, full path and Base64 text, plus a password and an
 * AskedToConvert integer.
 */
namespace IxreNex.Models.Storage.Datam
{
    public class FielRow
    {
        public string Id { get; set; }
        public string CertificateName { get; set; }
        public string CertificateFullPath { get; set; }
        public string CertificateB64 { get; set; }
        public string KeyName { get; set; }
        public string KeyFullPath { get; set; }
        public string KeyB64 { get; set; }
        public string Password { get; set; }
        public int AskedToConvert { get; set; }
    }
}
