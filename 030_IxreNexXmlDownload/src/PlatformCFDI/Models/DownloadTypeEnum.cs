/*
 * Flags enum where Ambos (3) equals CFDI | Metadata combined.
 */
using System;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    [Flags]
    public enum DownloadTypeEnum
    {
        Nothing = 0,
        CFDI = 1,
        Metadata = 2,
        Ambos = 3
    }
}
