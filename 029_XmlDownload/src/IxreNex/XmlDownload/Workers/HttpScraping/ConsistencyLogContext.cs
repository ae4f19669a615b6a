/*
 * Holds an Rfc, a PackageId, a FechaInicio–FechaFin range and a TipoConsulta as settable
 * properties, with no logic.
 */
using System;

namespace IxreNex.XmlDownload.Workers.HttpScraping;

internal class ConsistencyLogContext
{
    public string Rfc { get; set; }
    public int PackageId { get; set; }
    public DateTime FechaInicio { get; set; }
    public DateTime FechaFin { get; set; }
    public string TipoConsulta { get; set; }
}
