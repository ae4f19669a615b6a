/*
 * Pairs one CompaniesData with one FielRow so both travel as a single value; it stores the two
 * references and nothing else.
 */
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public class CompaniesAndFielData
    {
        #region "PROPIEDADES"

        private CompaniesData _companiesData;
        /// <summary>
        /// Both properties start as null and the setters accept null, so each one needs a check
        /// before use.
        /// </summary>
        public CompaniesData companiesData
        {
            get
            {
                return _companiesData;
            }

            set
            {
                _companiesData = value;
            }
        }

        private Storage.Data.FielRow _fielRow;
        public Storage.Data.FielRow fielRow
        {
            get
            {
                return _fielRow;
            }

            set
            {
                _fielRow = value;
            }
        }

        #endregion

    }
}
