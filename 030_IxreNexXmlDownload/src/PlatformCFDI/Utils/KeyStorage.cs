using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    /// <summary>
    /// Clase KeyResponse con las propiedades necesarias para obtener
    /// una llave o clave de tipo X.509 para el procesamiento con el servicio de cifrado. 
    /// </summary>
    public class KeyResponse
    {
        /// <summary>
        /// Llave del tipo especificado en formato base64.
        /// </summary>
        public string Base64Key { get; set; }
        /// <summary>
        /// Versión del servicio.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Uso de la llave retornada.
        /// </summary>
        public string Usage { get; set; }
        /// <summary>
        /// Tipo de la llave.
        /// </summary>
        public string KeyType { get; set; }
        /// <summary>
        /// Tipo de datos DateTime de fecha de expiración de la llave retornada.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// Tamaño de la llave retornada.
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// Constructor de la clase KeyResponse.
        /// </summary>
        /// <param name="base64Key">Llave en formato base64.</param>
        /// <param name="keytype">Tipo de la llave</param>
        /// <param name="version">Versión del servicio.</param>
        /// <param name="usage">Uso de la llave.</param>
        /// <param name="size">Tamaño de la llave en bytes.</param>
        /// <param name="expirationDate">Fecha de expiración.</param>
        public KeyResponse(string base64Key, string keytype, string version, string usage,int size, DateTime? expirationDate)
        {
            // Values are stored as given, with no check; Size is taken in bytes, and a null
            // ExpirationDate is kept as null.
            Base64Key = base64Key;
            ExpirationDate = expirationDate;
            KeyType = keytype;
            Usage = usage;
            Version = version;
            Size = size;
        }
        /// <summary>
        /// Constructor sin parámetros de la clase KeyResponse.
        /// </summary>
        public KeyResponse() { }
    }
    /// <summary>
    /// Request de tipo DecryptCertificateRequest para el servicio de cifrado.
    /// </summary>
    public class DecryptCertificateRequest
    {
        /// <summary>
        /// Certificado cifrado con la llave de cifrado.
        /// </summary>
        public string EncryptedCertificate { get; set; }
        /// <summary>
        /// Llave privada cifrada con la llave de cifrado.
        /// </summary>
        public string EncryptedPrivateKey { get; set; }
        /// <summary>
        /// Llave de transporte cifrada con la llave de cifrado.
        /// </summary>
        public string EncryptedTransportKey { get; set; }
        /// <summary>
        /// Frase de paso cifrada con la llave de cifrado.
        /// </summary>
        public string EncryptedPassPhrase { get; set; }
        /// <summary>
        /// Propiedad que modela el algoritmo de cifrado a utilizar.
        /// </summary>
        public AsymmetricEncryptionAlgorithm WrappingAlgorithm { get; set; }
        /// <summary>
        /// Constructor sin parámetros de la clase DecryptCertificateRequest.
        /// </summary>
        public DecryptCertificateRequest()
        {
        }
        /// <summary>
        /// Constructor con parámetros de la clase DecryptCertificateRequest.
        /// </summary>
        /// <param name="encryptedCertificate">Certificado cifrado en formato base64.</param>
        /// <param name="encryptedPrivateKey">Llave privada cifrada en formato base64.</param>
        /// <param name="encryptedPassPhrase">Frase de paso cifrada en formato base64.</param>
        /// <param name="encryptedTransportKey">Llave de transporte cifrada en formato base64.</param>
        /// <param name="wrappingAlgorithm">Algoritmo de cifrado.</param>
        public DecryptCertificateRequest(string encryptedCertificate, string encryptedPrivateKey,
            string encryptedPassPhrase, string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm)
        {
            EncryptedCertificate = encryptedCertificate;
            EncryptedPrivateKey = encryptedPrivateKey;
            EncryptedPassPhrase = encryptedPassPhrase;
            EncryptedTransportKey = encryptedTransportKey;
            WrappingAlgorithm = wrappingAlgorithm;
        }
        /// <summary>
        /// Constructor con parámetros de la clase DecryptCertificateRequest.
        /// </summary>
        /// <param name="encryptedCertificate">Certificado cifrado en formato array de bytes.</param>
        /// <param name="encryptedPrivateKey">Llave privada cifrada en formato array de bytes.</param>
        /// <param name="encryptedPassPhrase">Frase de paso cifrada en formato array de bytes.</param>
        /// <param name="encryptedTransportKey">Llave de transporte cifrada en formato array de bytes.</param>
        /// <param name="wrappingAlgorithm">Algoritmo de cifrado.</param>
        public DecryptCertificateRequest(byte[] encryptedCertificate, byte[] encryptedPrivateKey,
            byte[] encryptedPassPhrase, byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm)
        {
            // Each array is turned into base64 so this overload yields the same header values as
            // the string one; every 3 bytes become 4 characters (e.g. 256 bytes give 344
            // characters), and a null array makes Convert throw.
            EncryptedCertificate = Convert.ToBase64String(encryptedCertificate);
            EncryptedPrivateKey = Convert.ToBase64String(encryptedPrivateKey);
            EncryptedPassPhrase = Convert.ToBase64String(encryptedPassPhrase);
            EncryptedTransportKey = Convert.ToBase64String(encryptedTransportKey);
            WrappingAlgorithm = wrappingAlgorithm;
        }
        /// <summary>
        /// Constructor para instanciar a la clase DescryptCertificateRequest con los atributos de
        /// frase de paso y llave de transporte.
        /// </summary>
        /// <param name="encryptedPassPhrase">Frase de paso cifrada.</param>
        /// <param name="encryptedTransportKey">Llave de transporte cifrada.</param>
        public DecryptCertificateRequest(string encryptedPassPhrase, string encryptedTransportKey)
        {
            // Certificate and private key stay null and WrappingAlgorithm keeps its default value
            // 0, so ToHttpHeaders sends only the passphrase and transport key.
            EncryptedPassPhrase = encryptedPassPhrase;
            EncryptedTransportKey = encryptedTransportKey;
        }
        /// <summary>
        /// Constructor para instanciar a la clase DescryptCertificateRequest con los atributos de
        /// frase de paso y llave de transporte en formato array de bytes.
        /// </summary>
        /// <param name="encryptedPassPhrase">Frase de paso cifrada.</param>
        /// <param name="encryptedTransportKey">Llave de transporte cifrada.</param>
        public DecryptCertificateRequest(byte[] encryptedPassPhrase, byte[] encryptedTransportKey)
        {
            // Both arrays must be non-null or Convert.ToBase64String throws; the certificate
            // headers are left out as in the string overload.
            EncryptedPassPhrase = Convert.ToBase64String(encryptedPassPhrase);
            EncryptedTransportKey = Convert.ToBase64String(encryptedTransportKey);
        }
        /// <summary>
        /// Convertir la solicitud en los encabezados HTTP para el servicio de cifrado.
        /// </summary>
        /// <returns>Diccionario con los encabezados y sus valores.</returns>
        internal Dictionary<string, string> ToHttpHeaders()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            // A null or empty certificate is the only switch for the certificate headers; the
            // private key and algorithm are sent or dropped with it, whether or not the private
            // key itself is set.
            if (!String.IsNullOrEmpty(EncryptedCertificate))
            {
                ret.Add("X-Certificate", EncryptedCertificate);
                ret.Add("X-PrivateKey", EncryptedPrivateKey);
                // The algorithm goes out as the enum's decimal number, not its name, so a member
                // with value 2 is sent as "2"; renumbering the enum changes what is sent.
                ret.Add("X-Algorithm", ((int)WrappingAlgorithm).ToString());
            }
            // These two headers are always added, even when their values are null; every key
            // appears at most once, so Add never meets a duplicate here.
            ret.Add("X-PassPhrase", EncryptedPassPhrase);
            ret.Add("X-TransportKey", EncryptedTransportKey);
            return ret;
        }
    }
}
