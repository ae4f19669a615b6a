using System.Configuration;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Ajustes de los canales de descarga que se leen de la configuración del programa.
    /// </summary>
    public static class DownloadConfiguration
    {
        /// <summary>
        /// Canal de servicios web del SAT habilitado (WsSatEnabled); sin el ajuste, habilitado.
        /// </summary>
        public static bool WsSatEnabled
        {
            get
            {
                var value = ConfigurationManager.AppSettings["WsSatEnabled"];
                return !bool.TryParse(value, out var enabled) || enabled;
            }
        }
    }
}
