/*
 * Describes one download request as mutable, serializable properties: identifiers, the company's
 * RFC, a date range, overall and per-direction progress, error details, totals, a priority and a
 * retry time. Each property maps one-to-one to a private field with no validation. Separate flag,
 * total and progress fields track received and issued items, and nothing here keeps them
 * consistent with each other or with the overall totals.
 */
using System;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models.Storage.Descargas
{
    /// <summary>
    /// With [Serializable], field-based serializers persist the private fields by name, so renaming
    /// a field such as _idSolicitud changes the stored form even if the property stays the same.
    /// </summary>
    [Serializable]
    public class DownloadRequest
    {
        #region "PROPIEDADES"

        private int _idSolicitud;
        /// <summary>
        /// The backing field is named _idSolicitud, not _id; the value defaults to 0.
        /// </summary>
        public int Id
        {
            get
            {
                return _idSolicitud;
            }

            set
            {
                _idSolicitud = value;
            }
        }

        private Guid _downloadGUID;
        public Guid DownloadGUID
        {
            get
            {
                return _downloadGUID;
            }

            set
            {
                _downloadGUID = value;
            }
        }

        private Guid _guidCompany;
        /// <summary>
        /// Named GuidCompany here but CompanyGuid on the Data types, so mapping between them has to
        /// pair the names explicitly.
        /// </summary>
        public Guid GuidCompany
        {
            get
            {
                return _guidCompany;
            }

            set
            {
                _guidCompany = value;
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

        private Guid? _dslID;
        /// <summary>
        /// Nullable like CompaniesData.DSLID, so a value can be copied directly between those two;
        /// copying into ADDList.DSLID needs a null check.
        /// </summary>
        public Guid? DSLID
        {
            get
            {
                return _dslID;
            }

            set
            {
                _dslID = value;
            }
        }

        private DateTime _fechaSolicitud;
        public DateTime FechaSolicitud
        {
            get
            {
                return _fechaSolicitud;
            }

            set
            {
                _fechaSolicitud = value;
            }
        }

        private DateTime _fechaInicial;
        /// <summary>
        /// FechaInicial and FechaFinal are not checked against each other, so a start after the end
        /// is accepted. Unset, both read as DateTime.MinValue.
        /// </summary>
        public DateTime FechaInicial
        {
            get
            {
                return _fechaInicial;
            }

            set
            {
                _fechaInicial = value;
            }
        }

        private DateTime _fechaFinal;
        public DateTime FechaFinal
        {
            get
            {
                return _fechaFinal;
            }

            set
            {
                _fechaFinal = value;
            }
        }

        private string _estatusDescarga;
        /// <summary>
        /// EstatusDescarga and Estatus are two unrelated strings; setting one does not update the
        /// other.
        /// </summary>
        public string EstatusDescarga
        {
            get
            {
                return _estatusDescarga;
            }

            set
            {
                _estatusDescarga = value;
            }
        }

        private EDownloadProgress _progress;
        /// <summary>
        /// Unset, this and the two per-direction progress fields hold the enum's zero value.
        /// </summary>
        public EDownloadProgress Progress
        {
            get
            {
                return _progress;
            }

            set
            {
                _progress = value;
            }
        }

        private string _error;
        public string Error
        {
            get
            {
                return _error;
            }

            set
            {
                _error = value;
            }
        }

        private DateTime? _fechaError;
        /// <summary>
        /// Null until an error time is recorded, and independent of Error: either can be set
        /// without the other.
        /// </summary>
        public DateTime? FechaError
        {
            get
            {
                return _fechaError;
            }

            set
            {
                _fechaError = value;
            }
        }

        private bool? _soloElementosCancelados;
        /// <summary>
        /// Three states: null, true and false. A caller testing it with == true treats null the
        /// same as false.
        /// </summary>
        public bool? SoloElementosCancelados
        {
            get
            {
                return _soloElementosCancelados;
            }

            set
            {
                _soloElementosCancelados = value;
            }
        }

        private bool _incluyeRecibidos;
        /// <summary>
        /// IncluyeRecibidos, TotalRecibidos and ProgressRecibidos are separate fields. A total can
        /// be set while the flag is false, and nothing resets it.
        /// </summary>
        public bool IncluyeRecibidos
        {
            get
            {
                return _incluyeRecibidos;
            }

            set
            {
                _incluyeRecibidos = value;
            }
        }

        private int _totalRecibidos;
        public int TotalRecibidos
        {
            get
            {
                return _totalRecibidos;
            }

            set
            {
                _totalRecibidos = value;
            }
        }

        private EDownloadProgress _progressRecibidos;
        public EDownloadProgress ProgressRecibidos
        {
            get
            {
                return _progressRecibidos;
            }

            set
            {
                _progressRecibidos = value;
            }
        }

        private bool _incluyeEmitidos;
        /// <summary>
        /// Mirrors the received group for issued items, with the same lack of cross-checks.
        /// </summary>
        public bool IncluyeEmitidos
        {
            get
            {
                return _incluyeEmitidos;
            }

            set
            {
                _incluyeEmitidos = value;
            }
        }

        private int _totalEmitidos;
        public int TotalEmitidos
        {
            get
            {
                return _totalEmitidos;
            }

            set
            {
                _totalEmitidos = value;
            }
        }

        private EDownloadProgress _progressEmitidos;
        public EDownloadProgress ProgressEmitidos
        {
            get
            {
                return _progressEmitidos;
            }

            set
            {
                _progressEmitidos = value;
            }
        }

        private string _directorio;
        public string Directorio
        {
            get
            {
                return _directorio;
            }

            set
            {
                _directorio = value;
            }
        }

        private int _totalDocumentos;
        /// <summary>
        /// Not computed from the direction totals. For example, with TotalRecibidos 3 and
        /// TotalEmitidos 2, this still reads 0 until it is assigned.
        /// </summary>
        public int TotalDocumentos
        {
            get
            {
                return _totalDocumentos;
            }

            set
            {
                _totalDocumentos = value;
            }
        }

        private int _prioridad;
        /// <summary>
        /// Any int is accepted and the default is 0; nothing here defines whether higher or lower
        /// comes first.
        /// </summary>
        public int Prioridad
        {
            get
            {
                return _prioridad;
            }

            set
            {
                _prioridad = value;
            }
        }

        private string _estatus;
        public string Estatus
        {
            get
            {
                return _estatus;
            }

            set
            {
                _estatus = value;
            }
        }

        private DateTime _reintentarDespuesde;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue. Any check of the form "now is
        /// after this" passes at once for a request that was never given a retry time.
        /// </summary>
        public DateTime ReintentarDespuesde
        {
            get
            {
                return _reintentarDespuesde;
            }

            set
            {
                _reintentarDespuesde = value;
            }
        }

        #endregion

    }
}
