/*
 * Holds one download request as a plain mutable record. Every public property reads and writes its
 * own private backing field with no checks, conversion or side effects, so whatever a caller
 * assigns is returned unchanged. Nothing in the class links one property to another. Keeping
 * related values consistent is left to the code that fills and reads the object, such as the
 * per-kind counts and progress strings, and the two status strings.
 */
using System;

namespace IxreNex.DataStorage.Domain.Entites
{
    public class DownloadRequestEntity
    {
        private int _Id;

        public int Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        private Guid _DownloadGUID;

        public Guid DownloadGUID
        {
            get { return this._DownloadGUID; }
            set { this._DownloadGUID = value; }
        }

        private Guid _GuidCompany;

        public Guid GuidCompany
        {
            get { return this._GuidCompany; }
            set { this._GuidCompany = value; }
        }

        private string _Rfc;

        public string Rfc
        {
            get { return this._Rfc; }
            set { this._Rfc = value; }
        }

        /// <summary>
        /// Nullable, so null is a state of its own, distinct from Guid.Empty; readers must check
        /// HasValue before using it.
        /// </summary>
        private Guid? _DSLID;

        public Guid? DSLID
        {
            get { return this._DSLID; }
            set { this._DSLID = value; }
        }

        /// <summary>
        /// Non-nullable DateTime fields start at DateTime.MinValue when never assigned, so an unset
        /// date cannot be told apart from one explicitly set to MinValue.
        /// </summary>
        private DateTime _FechaSolicitud;

        public DateTime FechaSolicitud
        {
            get { return this._FechaSolicitud; }
            set { this._FechaSolicitud = value; }
        }

        private DateTime _FechaInicial;

        public DateTime FechaInicial
        {
            get { return this._FechaInicial; }
            set { this._FechaInicial = value; }
        }

        private DateTime _FechaFinal;

        public DateTime FechaFinal
        {
            get { return this._FechaFinal; }
            set { this._FechaFinal = value; }
        }

        /// <summary>
        /// Free-form string with no allowed set of values enforced here; null until assigned.
        /// </summary>
        private string _EstatusDescarga;

        public string EstatusDescarga
        {
            get { return this._EstatusDescarga; }
            set { this._EstatusDescarga = value; }
        }

        /// <summary>
        /// Progress is kept as text, not a number, so no range or format is checked and parsing is
        /// up to the reader.
        /// </summary>
        private string _Progress;

        public string Progress
        {
            get { return this._Progress; }
            set { this._Progress = value; }
        }

        private string _Error;

        public string Error
        {
            get { return this._Error; }
            set { this._Error = value; }
        }

        /// <summary>
        /// Unlike the request dates, this one can be null, so a request with no recorded error time
        /// keeps FechaError null rather than MinValue.
        /// </summary>
        private DateTime? _FechaError;

        public DateTime? FechaError
        {
            get { return this._FechaError; }
            set { this._FechaError = value; }
        }

        /// <summary>
        /// Three-state flag: null, true and false are all distinct values the caller may store.
        /// </summary>
        private bool? _SoloElementosCancelados;

        public bool? SoloElementosCancelados
        {
            get { return this._SoloElementosCancelados; }
            set { this._SoloElementosCancelados = value; }
        }


        /// <summary>
        /// The Recibidos flag, count and progress are a group kept separate from the matching
        /// Emitidos group below; setting one group never touches the other.
        /// </summary>
        private bool _IncluyeRecibidos = false;

        public bool IncluyeRecibidos
        {
            get { return this._IncluyeRecibidos; }
            set { this._IncluyeRecibidos = value; }
        }

        /// <summary>
        /// Counts start at 0 and accept any int, including negatives; nothing here increments them.
        /// </summary>
        private int _TotalRecibidos = 0;

        public int TotalRecibidos
        {
            get { return this._TotalRecibidos; }
            set { this._TotalRecibidos = value; }
        }

        private string _ProgressRecibidos;

        public string ProgressRecibidos
        {
            get { return this._ProgressRecibidos; }
            set { this._ProgressRecibidos = value; }
        }



        /// <summary>
        /// Same shape as the Recibidos group: flag defaults to false, count to 0, progress to null.
        /// </summary>
        private bool _IncluyeEmitidos = false;

        public bool IncluyeEmitidos
        {
            get { return this._IncluyeEmitidos; }
            set { this._IncluyeEmitidos = value; }
        }


        private int _TotalEmitidos = 0;

        public int TotalEmitidos
        {
            get { return this._TotalEmitidos; }
            set { this._TotalEmitidos = value; }
        }

        private string _ProgressEmitidos;

        public string ProgressEmitidos
        {
            get { return this._ProgressEmitidos; }
            set { this._ProgressEmitidos = value; }
        }

        private string _Directorio;

        public string Directorio
        {
            get { return this._Directorio; }
            set { this._Directorio = value; }
        }

        /// <summary>
        /// Stored independently and not computed from TotalRecibidos and TotalEmitidos; whoever
        /// writes it decides how it relates to them.
        /// </summary>
        private int _TotalDocumentos = 0;

        public int TotalDocumentos
        {
            get { return this._TotalDocumentos; }
            set { this._TotalDocumentos = value; }
        }

        /// <summary>
        /// Defaults to 0 and accepts any int; this class does not decide whether higher or lower
        /// values come first.
        /// </summary>
        private int _Prioridad = 0;

        public int Prioridad
        {
            get { return this._Prioridad; }
            set { this._Prioridad = value; }
        }

        /// <summary>
        /// A separate string from EstatusDescarga; neither is checked against the other.
        /// </summary>
        private string _Estatus;

        public string Estatus
        {
            get { return this._Estatus; }
            set { this._Estatus = value; }
        }

        /// <summary>
        /// Non-nullable, so if never set it stays DateTime.MinValue, which compares earlier than
        /// any real time.
        /// </summary>
        private DateTime _ReintentarDespuesde;

        public DateTime ReintentarDespuesde
        {
            get { return this._ReintentarDespuesde; }
            set { this._ReintentarDespuesde = value; }
        }

    }
}
