using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace IxreNex.Common
{
    /// <summary>
    /// Estado de la FIEL con la que el servicio firma ante los servicios web del SAT: si hay
    /// credenciales para usarlos y si la FIEL es del agente. Al revalidar, una FIEL vencida se
    /// revoca y las descargas vuelven al scraping.
    /// </summary>
    public static class CerManager
    {
        /// <summary>Hay credenciales para los servicios web del SAT.</summary>
        public static bool NeedSatWebService { get; set; } = true;

        /// <summary>La FIEL la registró el agente (y puede revocarla).</summary>
        public static bool AgentOwnsFiel { get; set; }

        /// <summary>Ruta del certificado (.cer) de la FIEL del agente.</summary>
        public static string CertificatePath { get; set; }

        public static Task RevalidateAndRevokeIfNeededAsync()
        {
            if (!AgentOwnsFiel)
                return Task.CompletedTask;

            bool vigente = false;
            if (!string.IsNullOrEmpty(CertificatePath) && File.Exists(CertificatePath))
            {
                using var cert = new X509Certificate2(File.ReadAllBytes(CertificatePath));
                vigente = cert.NotAfter > DateTime.Now;
            }

            if (!vigente)
            {
                AgentOwnsFiel = false;
                NeedSatWebService = false;
            }
            return Task.CompletedTask;
        }
    }
}
