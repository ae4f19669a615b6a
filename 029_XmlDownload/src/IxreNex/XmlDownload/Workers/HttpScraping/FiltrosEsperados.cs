/*
 * Groups an expected URL, a radio flag that defaults to false, and dropdown check settings,
 * without any logic.
 */
namespace IxreNex.XmlDownload.Workers.HttpScraping;

internal class FiltrosEsperados
{
    public string UrlEsperada { get; set; }
    public bool RadioFechaChecked { get; set; } = false;
    public bool VerificarDropdownEstado { get; set; }
    public string ValorDropdownEsperado { get; set; }
}
