/*
 * Tracks requests for one company: an int Id, two DateTime values, a running request count, and
 * the company's RFC and Guid. Properties pass values straight through to their fields.
 */
using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public class DownloadScrappRequest
    {
        #region "PROPIEDADES"

        private int _Id;
        public int Id
        {
            get
            {
                return _Id;
            }

            set
            {
                _Id = value;
            }
        }

        private DateTime _fecha;
        public DateTime Fecha
        {
            get
            {
                return _fecha;
            }

            set
            {
                _fecha = value;
            }
        }

        private DateTime _ultimaSolicitud;
        /// <summary>
        /// Not tied to Fecha or TotalSolicitudes; changing one leaves the others untouched. An
        /// unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime UltimaSolicitud
        {
            get
            {
                return _ultimaSolicitud;
            }

            set
            {
                _ultimaSolicitud = value;
            }
        }

        private int _totalSolicitudes;
        /// <summary>
        /// Plain int with no overflow guard. In an unchecked context, incrementing past
        /// int.MaxValue wraps to int.MinValue.
        /// </summary>
        public int TotalSolicitudes
        {
            get
            {
                return _totalSolicitudes;
            }

            set
            {
                _totalSolicitudes = value;
            }
        }

        private string _rfc;
        /// <summary>
        /// Named Rfc here but RFC on CompaniesData and ADDList, so code mapping between them has to
        /// pair the names explicitly.
        /// </summary>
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

        #endregion

    }
}
