namespace IxreNex.Models.Platforma
{
    public enum DocumentTypeEnum
    {
        /// <summary>
        /// Each member combines one request direction with one download kind; neither may be
        /// Nothing.
        /// </summary>
        Emitidos_Metadata,    // != RequestType.Nothing && != DownloadType.CFDI    =  Emitidos Metadatos
        Recibidos_Metadata,    // != RequestType.Nothing && != DownloadType.CFDI   =  Recibidos Metadatos
        Emitidos_Cfdi,         // != RequestType.Nothing && != DownloadType.Metadata   = Emitidos Cfdis
        Recibidos_Cfdi,       // != RequestType.Nothing && != DownloadType.Metadata   = Recibidos Cfdis
    }


}
