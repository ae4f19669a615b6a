namespace IxreNex.Models.Storage.Enumeradores.Descarga
{
    /// <summary>
    /// Estados finales de una solicitud de descarga, con el valor que el almacén guarda en
    /// DownloadRequest.EstatusDescarga (el de EDownloadProgress).
    /// </summary>
    public static class EstatusDescarga
    {
        public const string TERM = "3";
        public const string ERR1 = "90";
        public const string Canceled = "200";
    }
}

namespace IxreNex.Models.Storage.Enumeradores.Paquete
{
    /// <summary>
    /// Estados de un paquete en el sistema, con el valor que el almacén guarda en
    /// DownloadReqPackage.EstatusDescarga (el de EstadoPaquete). Un paquete descartado u omitido
    /// queda como cancelado.
    /// </summary>
    public static class EstatusPaqueteEnSistema
    {
        public const int Descargado = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;
        public const int Error = (int)IxreNex.Models.ProcessManager.EstadoPaquete.ERROR;
        public const int Discarded = (int)IxreNex.Models.ProcessManager.EstadoPaquete.CANCELADO;
        public const int Skip = (int)IxreNex.Models.ProcessManager.EstadoPaquete.CANCELADO;
    }
}

namespace IxreNex.Models.Const
{
    /// <summary>
    /// Estados de paquete que admiten encolarse: recién creado o con un error que se reintenta.
    /// </summary>
    public static class EstadoDescargaConst
    {
        public const int INICIALIZADA = (int)IxreNex.Models.ProcessManager.EstadoPaquete.PENDIENTE;
        public const int ERROR_REINTENTABLE = 91;
    }
}
