namespace SyvaTec.Common
{
    /// <summary>
    /// What a portal run is for (SatPlaywrigthConf.ScrapPurpose): the metadata of issued or
    /// received invoices, their CFDI files, or a development run.
    /// </summary>
    public enum ESatScrapPurpose
    {
        Development,
        Emitidos,
        Recibidos,
        CfdiEmitidos,
        CfdisRecibidos
    }
}
