/*
 * Holds one error entry for a company: its Guid, RFC, a message and a DateTime for the next snack
 * bar. A Deconstruct method unpacks all four values in a fixed order.
 */
using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public class FielErrorDownloadAutomatic
    {
        #region "PROPIEDADES"

        private Guid _companyGuid;
        public Guid CompanyGuid
        {
            get
            {
                return _companyGuid;
            }

            set
            {
                _companyGuid = value;
            }
        }

        private string _rfc;
        public string Rfc
        {
            get
            {
                return _rfc;
            }

            set
            {
                _rfc = value;
            }
        }

        private string _mensaje;
        public string Mensaje
        {
            get
            {
                return _mensaje;
            }

            set
            {
                _mensaje = value;
            }
        }

        private DateTime _nextShowSnackBar;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue, earlier than any real current
        /// time; a "time has passed" test against it is always true.
        /// </summary>
        public DateTime NextShowSnackBar
        {
            get
            {
                return _nextShowSnackBar;
            }

            set
            {
                _nextShowSnackBar = value;
            }
        }

        #endregion

        #region "FUNCIONES"

        /// <summary>
        /// Enables var (guid, rfc, msg, next) = entry. The out order defines which variable gets
        /// which value, and since rfc and mensaje are both strings, swapping them would still
        /// compile.
        /// </summary>
        public void Deconstruct(out Guid companyGuid, out string rfc, out string mensaje, out DateTime nextShowSnackBar)
        {
            companyGuid = CompanyGuid;
            rfc = Rfc;
            mensaje = Mensaje;
            nextShowSnackBar = NextShowSnackBar;
        }

        #endregion
    }
}
