/*
 * Request direction; Nothing (0) is the enum's default value.
 */
namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public enum RequestTypeEnum
    {
        Nothing = 0,
        Emitidos = 1,
        Recibidos = 2
    }
}
