using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage
{
    public class SelectedCompany
    {
        /// <summary>
        /// True si tiene informacion de una empresa.
        /// </summary>
        public bool HasCompany { get; set; }

        /// <summary>
        /// Datos de la empesrva.
        /// </summary>
        public CompaniesData CompanyData { get; set; }

        /// <summary>
        /// Certificdo asignado a la empresa.
        /// </summary>
        public FielRow CompanyFiel { get; set; }
    }
}
