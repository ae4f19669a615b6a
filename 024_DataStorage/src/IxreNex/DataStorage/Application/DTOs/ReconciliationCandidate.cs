using System;

namespace IxreNex.DataStorage.Application.DTOs
{
    /// <summary>
    /// Empresa local candidata a recibir un DSLID del ADD en la revisión manual.
    /// </summary>
    public class ReconciliationCandidate
    {
        public Guid CompanyGuid { get; set; }
        public string RFC { get; set; }
        public string Nombre { get; set; }
        public string Alias { get; set; }
        public Guid? DslidActual { get; set; }
        /// <summary>
        /// De 0 a 0.9; mayor es mejor coincidencia de nombre o alias.
        /// </summary>
        public double Confidence { get; set; }
        public string MatchHint { get; set; }
    }
}
