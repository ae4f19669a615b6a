using System;
using System.Security.Cryptography.X509Certificates;

namespace SyvaTec.Common
{
    public static partial class FielValidator
    {
        /// <summary>
        /// Fecha de vencimiento del certificado (.cer) de la FIEL; null cuando no se puede leer. El
        /// .cer no va cifrado, así que la contraseña no se usa para leerlo.
        /// </summary>
        public static DateTime? GetFielExpirationDate(string password, string certificatePath)
        {
            try
            {
                return new X509Certificate2(certificatePath).NotAfter;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Detecta si un error de Plataforma se debe a la FIEL: Plataforma transmite el rechazo del
        /// SAT, así que son los mismos motivos de certificado inválido que EsErrorDeCertificadoSAT.
        /// </summary>
        public static bool EsErrorDeFielPlataforma(string mensaje)
        {
            return EsErrorDeCertificadoSAT(mensaje);
        }
    }
}
