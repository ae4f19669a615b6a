/*
 * With Flags set, Ambos equals 3, so HasFlag(CFDI) is true for it.
 */
using System;


namespace IxreNex.Models.Platforma
{
    [Flags]
    public enum DownloadTypeEnum
    {
        Nothing = 0,
        CFDI = 1,
        Metadata = 2,
        Ambos = (CFDI | Metadata)

     }
}
