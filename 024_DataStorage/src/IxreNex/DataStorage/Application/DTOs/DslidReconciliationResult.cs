using System;
using System.Collections.Generic;

namespace IxreNex.DataStorage.Application.DTOs
{
    /// <summary>
    /// Resultado de reconciliar un DSLID del catálogo ADD con las empresas del Storage local.
    /// </summary>
    public class DslidReconciliationResult
    {
        public Guid AddDslid { get; set; }
        public string AddRfc { get; set; }
        public string AddNombre { get; set; }
        public ReconciliationAction Action { get; set; }
        /// <summary>
        /// Empresa local vinculada; solo se llena en el re-link automático.
        /// </summary>
        public Guid? MatchedCompanyGuid { get; set; }
        public string MatchReason { get; set; }
        /// <summary>
        /// Candidatos para la revisión manual, ordenados por confianza.
        /// </summary>
        public List<ReconciliationCandidate> ManualCandidates { get; set; }
    }
}
