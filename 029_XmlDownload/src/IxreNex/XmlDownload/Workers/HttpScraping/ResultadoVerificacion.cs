/*
 * Bundles a SatQueryResult with several flags and two counts, CantidadPrimera and CantidadSegunda;
 * every property is settable and no logic runs.
 */
namespace IxreNex.XmlDownload.Workers.HttpScraping;

internal class ResultadoVerificacion
{
    public SatQueryResult Resultado { get; set; }
    public bool VerificacionParcial { get; set; }
    public bool Consistente { get; set; }
    public int CantidadPrimera { get; set; }
    public int CantidadSegunda { get; set; }
    public bool ForceRequeried { get; set; }
}
