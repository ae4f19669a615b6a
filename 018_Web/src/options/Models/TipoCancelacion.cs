namespace options.Models
{
    /// <summary>
    /// Estado de un comprobante en el portal (DownloadReqDocument.Status).
    /// </summary>
    public enum TipoCancelacion
    {
        Vigente,
        Cancelado
    }
}
