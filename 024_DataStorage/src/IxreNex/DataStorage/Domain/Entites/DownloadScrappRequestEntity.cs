/*
 * Carries one scraping request record for a company as a plain mutable object whose properties
 * only read and write private backing fields, with no validation or derived values.
 */
using System;


namespace IxreNex.DataStorage.Domain.Entites
{
    
    public class DownloadScrappRequestEntity
    {
        private int _Id;

        public int Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        private Guid _CompanyGuid;

        public Guid CompanyGuid
        {
            get { return this._CompanyGuid; }
            set { this._CompanyGuid = value; }
        }

        /// <summary>
        /// Both dates are nullable, so null is a separate state from DateTime.MinValue and callers
        /// must check HasValue.
        /// </summary>
        private DateTime? _Fecha;

        public DateTime? Fecha
        {
            get { return this._Fecha; }
            set { this._Fecha = value; }
        }

        private DateTime? _UltimaSolicitud;

        public DateTime? UltimaSolicitud
        {
            get { return this._UltimaSolicitud; }
            set { this._UltimaSolicitud = value; }
        }

        /// <summary>
        /// Nullable count: null and 0 are different values, and nothing here increments it.
        /// </summary>
        private int? _TotalSolicitudes;

        public int? TotalSolicitudes
        {
            get { return this._TotalSolicitudes; }
            set { this._TotalSolicitudes = value; }
        }

        private string _Rfc;

        public string Rfc
        {
            get { return this._Rfc; }
            set { this._Rfc = value; }
        }

    }

}
