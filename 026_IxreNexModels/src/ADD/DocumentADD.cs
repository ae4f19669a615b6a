/*
 * Serializable data-contract record of one document: identifiers, date, series and folio, the
 * party's RFC and name, a total, and free-text status, association and tracking fields.
 */
using System;
using System.Runtime.Serialization;

namespace IxreNex.Models.ADD
{
    [Serializable]
    [DataContract]
    public class DocumentADD
    {
        [DataMember]
        public Guid? GuidDocument { get; set; }

        [DataMember]
        public DateTime? Fecha { get; set; }

        [DataMember]
        public string Serie { get; set; }

        [DataMember]
        public string Folio { get; set; }

        [DataMember]
        public string RFC { get; set; }

        [DataMember]
        public string RazonSocial { get; set; }

        [DataMember]
        public double? Total { get; set; }

        [DataMember]
        public string EstatusDoc { get; set; }

        [DataMember]
        public string Asociacion1 { get; set; }

        [DataMember]
        public string Asociacion2 { get; set; }

        [DataMember]
        public string Asociacion3 { get; set; }

        [DataMember]
        public string Referencia { get; set; }

        [DataMember]
        public string Observaciones { get; set; }

        [DataMember]
        public string Responsable { get; set; }

        [DataMember]
        public string Proceso { get; set; }

        [DataMember]
        public string ValidationStatus { get; set; }

        [DataMember]
        public string EstadoPagado { get; set; }

        /// <summary>
        /// UUID is kept apart from GuidDocument, and both are nullable, so an unset value travels
        /// as null instead of as a parsed Guid.
        /// </summary>
        [DataMember]
        public Guid? UUID { get; set; }

        /// <summary>
        /// Only the text fields below start empty; GuidDocument, Fecha, Serie, Folio, RFC,
        /// RazonSocial, Total, EstadoPagado and UUID stay null until set, so readers must check
        /// them for null.
        /// </summary>
        public DocumentADD()
        {
            EstatusDoc = string.Empty;
            Asociacion1 = string.Empty;
            Asociacion2 = string.Empty;
            Asociacion3 = string.Empty;
            Referencia = string.Empty;
            Observaciones = string.Empty;
            Responsable = string.Empty;
            Proceso = string.Empty;
            ValidationStatus = string.Empty;
        }
    }
}
