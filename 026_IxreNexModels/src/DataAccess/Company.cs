using System;
using System.Collections.Generic;

namespace IxreNex.Models.DataAccess
{
    /// <summary>
    /// Empresa tal como la abre el visor: su RFC, su FIEL, la carpeta de sus datos y cuándo se
    /// abrió el visor con ella.
    /// </summary>
    public class Company
    {
        public Guid CompanyGuid { get; set; }
        public string TaxCode { get; set; }
        public Guid GuidFIEL { get; set; }
        public string DbPath { get; set; }
        public List<DateTime> Launched { get; set; } = new List<DateTime>();
    }
}
