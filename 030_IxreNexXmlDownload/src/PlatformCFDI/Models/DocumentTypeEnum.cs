/*
 * Four combinations: issued or received, crossed with metadata or CFDI.
 */
namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public enum DocumentTypeEnum
    {
        Emitidos_Metadata,
        Recibidos_Metadata,
        Emitidos_Cfdi,
        Recibidos_Cfdi
    }
}
