/*
 * Bundles a SelectedCompany reference with two bools and a password string into one object. Each
 * value is stored exactly as assigned, with no checks or shared state.
 */
using Newtonsoft.Json;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public partial class CompanyActionData
    {
        #region "PROPIEDADES"

        private SelectedCompany _currentCompany;
        /// <summary>
        /// Null until assigned; the setter accepts null.
        /// </summary>
        public SelectedCompany currentCompany
        {
            get
            {
                return _currentCompany;
            }

            set
            {
                _currentCompany = value;
            }
        }

        private bool _check;
        public bool check
        {
            get
            {
                return _check;
            }

            set
            {
                _check = value;
            }
        }

        private string _password;
        /// <summary>
        /// Held as given; null and empty strings are both accepted.
        /// </summary>
        public string password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
            }
        }
        

        private bool _isCompanyWithoutActivity;
        /// <summary>
        /// Independent of check, so any combination of the two bools is allowed; both default to
        /// false.
        /// </summary>
        public bool isCompanyWithoutActivity
        {
            get
            {
                return _isCompanyWithoutActivity;
            }

            set
            {
                _isCompanyWithoutActivity = value;
            }
        }

        #endregion

    }
}
