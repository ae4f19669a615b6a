/*
 * Holds a Guid and a string as a plain data pair, read and written through pass-through properties
 * with no checks.
 */
using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public class ADDList
    {
        #region "PROPIEDADES"

        private Guid _dSLID;
        /// <summary>
        /// Non-nullable here, unlike the Guid? DSLID on CompaniesData, so it reads Guid.Empty when
        /// never assigned.
        /// </summary>
        public Guid DSLID
        {
            get
            {
                return _dSLID;
            }

            set
            {
                _dSLID = value;
            }
        }

        private string _rFC;
        public string RFC
        {
            get
            {
                return _rFC;
            }

            set
            {
                _rFC = value;
            }
        }

        #endregion

    }
}
