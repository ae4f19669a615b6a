/*
 * Describes one receipt as a data-contract record and exposes its stored date text as a DateTime.
 * Most values, the date included, are kept as plain strings. EmissionDate parses that string on
 * each read and never throws. Checked is left out of the data contract.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace IxreNex.Models.ADD
{
    /// <summary>
    /// DataContract serializers write only members marked DataMember, so Checked and EmissionDate
    /// are skipped there. Serializable lets formatters that use the attribute write every private
    /// field, including checkeado.
    /// </summary>
    [DataContract, Serializable]
    public class SATReceipt
    {
        private int id;
        private Guid guidDocument;
        private string pathDocument;
        /// <summary>
        /// Kept as raw text. EmissionDate is the only member that turns it into a DateTime, and it
        /// is reparsed on every read.
        /// </summary>
        private string date;
        private string serie;
        private string folio;
        private string tipo;
        private string rfc;
        private string rfcReceptor;
        private string socialReason;
        private string socialReasonReceptor;
        private decimal total;
        private string uuid;
        private string process;
        private string responsable;
        private string reference;
        private string observations;
        private string estado;
        private string fechaCancelacion;
        private string estadoComprobante;
        private bool checkeado;

        [DataMember]
        public int ID { get { return id; } set { id = value; } }
        [DataMember]
        public Guid GuidDocument { get { return guidDocument; } set { guidDocument = value; } }
        [DataMember]
        public string PathDocument { get { return pathDocument; } set { pathDocument = value; } }
        [DataMember]
        public string Date { get { return date; } set { date = value; } }
        [DataMember]
        public string Serie { get { return serie; } set { serie = value; } }
        [DataMember]
        public string Folio { get { return folio; } set { folio = value; } }
        [DataMember]
        public string Tipo { get { return tipo; } set { tipo = value; } }
        [DataMember]
        public string RFC { get { return rfc; } set { rfc = value; } }
        [DataMember]
        public string RFCReceptor { get { return rfcReceptor; } set { rfcReceptor = value; } }
        [DataMember]
        public string SocialReason { get { return socialReason; } set { socialReason = value; } }
        [DataMember]
        public string SocialReasonReceptor { get { return socialReasonReceptor; } set { socialReasonReceptor = value; } }
        [DataMember]
        public decimal Total { get { return total; } set { total = value; } }
        [DataMember]
        public string UUID { get { return uuid; } set { uuid = value; } }
        [DataMember]
        public string Process { get { return process; } set { process = value; } }
        [DataMember]
        public string Responsable { get { return responsable; } set { responsable = value; } }
        [DataMember]
        public string Reference { get { return reference; } set { reference = value; } }
        [DataMember]
        public string Observations { get { return observations; } set { observations = value; } }
        [DataMember]
        public string Estado { get { return estado; } set { estado = value; } }
        [DataMember]
        public string FechaCancelacion { get { return fechaCancelacion; } set { fechaCancelacion = value; } }
        [DataMember]
        public string EstadoComprobante { get { return estadoComprobante; } set { estadoComprobante = value; } }
        /// <summary>
        /// Has no DataMember attribute, so it is lost in a data-contract round trip and comes back
        /// false.
        /// </summary>
        public bool Checked { get { return checkeado; } set { checkeado = value; } }

        /// <summary>
        /// Read-only, computed from Date on each access; it has no backing field and no setter.
        /// </summary>
        public DateTime EmissionDate
        {
            get
            {
                // If neither pattern matches, this default DateTime, which is DateTime.MinValue,
                // is returned.
                DateTime result = new DateTime();
                try
                {
                    // Tries a space between date and time first. Date text followed by a space and
                    // then "10:05:30" matches. The invariant culture keeps parsing the same on any
                    // machine. A null Date throws here and is caught.
                    result = DateTime.ParseExact(Date, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    try
                    {
                        // The second pattern expects a literal T between date and time. Text with
                        // fractional seconds or a time-zone suffix matches neither pattern, and
                        // the getter falls back to DateTime.MinValue.
                        result = DateTime.ParseExact(Date, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }
                return result;
            }
        }
    }
}
