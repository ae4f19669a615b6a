/*
 * Data-contract filter and paging request for a CFDI search: free text, a date range held as
 * strings, document type, page size and number, sort field and order, and a select-all flag with a
 * list of UUID exceptions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IxreNex.Models.Cliente
{
    [DataContract]
    public class CfdiSearchFilters
    {
        [DataMember]
        public string Id
        { get; set; }

        [DataMember]
        public string filterText
        { get; set; }

        [DataMember]
        public string fechaInicio
        { get; set; }

        [DataMember]
        public string fechaFin
        { get; set; }

        [DataMember]
        public string tipoDocumento
        { get; set; }

        [DataMember]
        public int pageSize
        { get; set; }

        [DataMember]
        public int pageNumber
        { get; set; }

        [DataMember]
        public int sortField
        { get; set; }

        [DataMember]
        public string sortOrder
        { get; set; }

        [DataMember]
        public bool isSelectAll
        { get; set; }

        [DataMember]
        public List<string> uuidExceptions
        { get; set; }

        /// <summary>
        /// Defaults ask for page 1 of 25 rows in ascending order; sortField is not set here, so it
        /// stays 0, and uuidExceptions starts as an empty list rather than null, so callers can add
        /// to it directly.
        /// </summary>
        public CfdiSearchFilters()
        {
            this.Id = string.Empty;
            this.filterText = string.Empty;
            this.fechaInicio = string.Empty;
            this.fechaFin = string.Empty;
            this.tipoDocumento = string.Empty;
            this.pageSize = 25;
            this.pageNumber = 1;
            this.sortOrder = "asc";
            this.isSelectAll = false;
            this.uuidExceptions = new List<string>();
        }
    }
}
