using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;

namespace ComponenteFiscal.Servicios
{
    /// <summary>
    /// Revisa los archivos de una FIEL antes de guardarla: que el .cer sea un certificado vigente del
    /// RFC indicado y que el .key sea una llave privada PKCS#8 cifrada. Un archivo que no se puede
    /// leer lanza la excepción al que llama.
    /// </summary>
    public static class FielValidator
    {
        public class Resultado
        {
            public bool Valida { get; set; }
            public string MensajeError { get; set; }
            public DateTime FechaInicio { get; set; }
            public DateTime FechaFin { get; set; }
            public string RfcCertificado { get; set; }
            public string NumeroCertificado { get; set; }
        }

        public static Resultado Validar(string cer, string key, string rfc)
        {
            X509Certificate certificado = new X509CertificateParser().ReadCertificate(File.ReadAllBytes(cer));
            if (certificado == null)
            {
                throw new InvalidDataException("El archivo .cer no contiene un certificado.");
            }
            // Sin la contraseña solo se puede revisar que sea una llave cifrada.
            EncryptedPrivateKeyInfo.GetInstance(Asn1Object.FromByteArray(File.ReadAllBytes(key)));

            var resultado = new Resultado
            {
                FechaInicio = certificado.NotBefore.ToLocalTime(),
                FechaFin = certificado.NotAfter.ToLocalTime(),
                RfcCertificado = ObtenerRfc(certificado.SubjectDN),
                NumeroCertificado = ObtenerNumeroCertificado(certificado.SerialNumber.ToByteArrayUnsigned())
            };

            DateTime ahora = DateTime.Now;
            if (ahora < resultado.FechaInicio || ahora > resultado.FechaFin)
            {
                resultado.MensajeError = string.Format("El certificado de la FIEL no está vigente: su vigencia es del {0:dd/MM/yyyy} al {1:dd/MM/yyyy}.", resultado.FechaInicio, resultado.FechaFin);
            }
            else if (!string.Equals(resultado.RfcCertificado, (rfc ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
            {
                resultado.MensajeError = string.Format("El certificado pertenece al RFC {0} y no al RFC {1} de la empresa.", resultado.RfcCertificado, rfc);
            }
            resultado.Valida = resultado.MensajeError == null;
            return resultado;
        }

        /// <summary>
        /// El SAT pone el RFC en x500UniqueIdentifier ("RFC / RFC del representante") y, en
        /// certificados antiguos, en serialNumber; se toma lo que va antes de la diagonal.
        /// </summary>
        static string ObtenerRfc(X509Name sujeto)
        {
            IList valores = sujeto.GetValueList(X509Name.UniqueIdentifier);
            if (valores.Count == 0)
            {
                valores = sujeto.GetValueList(X509Name.SerialNumber);
            }
            foreach (string valor in valores)
            {
                int diagonal = valor.IndexOf('/');
                string candidato = (diagonal >= 0 ? valor.Substring(0, diagonal) : valor).Trim();
                if (candidato.Length > 0)
                {
                    return candidato;
                }
            }
            return "";
        }

        /// <summary>
        /// El número de certificado del SAT son los dígitos que forman, en ASCII, el número de
        /// serie; otro número de serie se da en hexadecimal.
        /// </summary>
        static string ObtenerNumeroCertificado(byte[] serie)
        {
            if (serie.Length > 0 && serie.All(b => b >= '0' && b <= '9'))
            {
                return Encoding.ASCII.GetString(serie);
            }
            return BitConverter.ToString(serie).Replace("-", "");
        }
    }
}
