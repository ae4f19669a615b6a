/*
 * Builds one display row for a download table; every field except the two flags is text, and each
 * row records its creation time.
 */
using System;

namespace IxreNex.Models.Connect
{
    public class TableRowData
    {
        public string ID { get; set; }
        public string Fecha { get; set; }
        public string Tipo_de_Descarga { get; set; }
        public string Rangos_de_fecha { get; set; }
        public string Activa { get; set; }
        public string Progreso { get; set; }
        public bool Tiene_Metadata { get; set; }
        public bool Cancel { get; set; }
        public long Ts { get; set; }

        /// <summary>
        /// The cancel argument comes before tiene_metadata, unlike the property order, so callers
        /// must pass the two flags in this order.
        /// </summary>
        public TableRowData(string iD, string fecha, string tipo_de_Descarga, string rangos_de_fecha, string activa, string progreso, bool cancel, bool tiene_metadata)
        {
            ID = iD;
            Fecha = fecha;
            Tipo_de_Descarga = tipo_de_Descarga;
            Rangos_de_fecha = rangos_de_fecha;
            Activa = activa;
            Progreso = progreso;
            Cancel = cancel;
            Tiene_Metadata = tiene_metadata;
            // Ts is set at construction in UTC Unix milliseconds, so rows built from identical
            // data still differ.
            Ts = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
