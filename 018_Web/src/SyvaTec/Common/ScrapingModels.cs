using System;

namespace SyvaTec.Common
{
    /// <summary>Un rango de fechas de búsqueda.</summary>
    public class DateTimeRange
    {
        public DateTime FechaIncio { get; set; }
        public DateTime FechaFin { get; set; }
    }

    /// <summary>Una url de descarga del archivo de resultados.</summary>
    public class DescargarUrl
    {
        public string Url { get; set; }
    }

    /// <summary>Un archivo de resultados descargado: de dónde vino.</summary>
    public class BusinessDownloadDocuments
    {
        public string DownloadUrl { get; set; }
    }

    /// <summary>Qué tipo de comprobante tiene la tabla que se lee.</summary>
    public class DownloadTypeFilter
    {
        public bool ComprobantesRecibidos { get; set; }
    }
}
