using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Resultado completo de una búsqueda paginada en el portal SAT
    /// </summary>
    public class SatQueryResult
    {
        /// <summary>
        /// Lista de metadatos extraídos
        /// </summary>
        public List<SatMetadataResult> Items { get; set; }

        /// <summary>
        /// Total de registros encontrados en la búsqueda
        /// </summary>
        public int Count => Items.Count;

        /// <summary>
        /// Indica si se alcanzó el límite de 500 registros
        /// </summary>
        public bool ReachedLimit => Count >= 500;

        /// <summary>
        /// Indica que la consulta falló y no se completó correctamente.
        /// Cuando es true, Items puede estar incompleto y no debe usarse para bajas masivas.
        /// </summary>
        public bool QueryFailed { get; set; }

        /// <summary>
        /// Items starts as an empty list so Count and ReachedLimit can be read without a null
        /// check, even when no page was parsed.
        /// </summary>
        public SatQueryResult()
        {
            // A query that returns no rows still yields an empty list here, not null.
            Items = new List<SatMetadataResult>();
        }
    }
}
