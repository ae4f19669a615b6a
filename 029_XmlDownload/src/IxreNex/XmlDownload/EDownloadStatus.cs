/*
 * Three download states, numbered zero to two in declaration order.
 */
namespace IxreNex.XmlDownload
{
    public enum EDownloadStatus
    {
        DESCARGANDO,
        COMPLETADO,
        CANCELADO,
    }
}
