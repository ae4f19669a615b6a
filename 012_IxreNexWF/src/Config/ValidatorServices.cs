namespace IxreNex.WF.Config.ValidatorServices
{
    /// <summary>
    /// Datos de la instalación que validan los servicios de la ventana.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// true en una instalación sólo para redistribución: sin la configuración de la empresa en
        /// la página (makeConfigs).
        /// </summary>
        public static bool IsOnlyForRedist { get; set; }
    }
}
