/*
 * Holds one company record as mutable properties: an int Id and a Guid key, text fields, on/off
 * flags, dates and counters. Each property reads and writes its own private field with no
 * validation, conversion or change notification, so any rule about valid values lives in the code
 * that fills the object. The class is partial, so more members can be declared under the same name
 * in other files. Nullable types mark values that can be absent: DSLID, FechaUltimaDescarga,
 * UltimoDownloadGuid and FechaUltimoEstatusFiel are null until assigned.
 */
using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Models.Storage.Data
{
    public partial class CompaniesData
    {
        #region "PROPIEDADES"

        private int _Id;
        /// <summary>
        /// Defaults to 0 on a new instance, and a stored 0 looks the same as one that was never
        /// set.
        /// </summary>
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

        private Guid _companyGuid;
        /// <summary>
        /// Defaults to Guid.Empty; nothing here generates a value, so new instances share that same
        /// empty key until one is assigned.
        /// </summary>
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
        /// <summary>
        /// Kept exactly as given, with no trimming, casing or format check, and null is accepted.
        /// Note the spelling RFC here versus Rfc on other types.
        /// </summary>
        public string RFC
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

        private string _nombre;
        public string Nombre
        {
            get
            {
                return _nombre;
            }

            set
            {
                _nombre = value;
            }
        }

        private string _alias;
        public string Alias
        {
            get
            {
                return _alias;
            }

            set
            {
                _alias = value;
            }
        }

        private bool _esDescargaAutomatica;
        /// <summary>
        /// Bool flags in this class default to false on a new instance.
        /// </summary>
        public bool EsDescargaAutomatica
        {
            get
            {
                return _esDescargaAutomatica;
            }

            set
            {
                _esDescargaAutomatica = value;
            }
        }

        private bool _incluyeEmitidos;
        /// <summary>
        /// IncluyeEmitidos and IncluyeRecibidos are independent; both false is allowed, and nothing
        /// here requires at least one to be set.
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

        private bool _incluyeRecibidos;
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

        private string _rutaDescargados;
        public string RutaDescargados
        {
            get
            {
                return _rutaDescargados;
            }

            set
            {
                _rutaDescargados = value;
            }
        }

        private Guid? _dslID;
        /// <summary>
        /// Nullable here but a plain Guid on ADDList, so copying across needs a null check; reading
        /// .Value while it is null throws InvalidOperationException.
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

        private bool _esActiva;
        public bool EsActiva
        {
            get
            {
                return _esActiva;
            }

            set
            {
                _esActiva = value;
            }
        }

        private bool _esFavorita;
        public bool EsFavorita
        {
            get
            {
                return _esFavorita;
            }

            set
            {
                _esFavorita = value;
            }
        }

        private bool _tieneFIEL;
        /// <summary>
        /// A stored flag, not computed: it is not derived from UltimoEstatusFiel or
        /// FechaUltimoEstatusFiel, and setting one leaves the others unchanged.
        /// </summary>
        public bool TieneFIEL
        {
            get
            {
                return _tieneFIEL;
            }

            set
            {
                _tieneFIEL = value;
            }
        }

        private DateTime _fechaCreacion;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue, the earliest DateTime.
        /// </summary>
        public DateTime FechaCreacion
        {
            get
            {
                return _fechaCreacion;
            }

            set
            {
                _fechaCreacion = value;
            }
        }

        private string _ultimoMensajeEstatus;
        public string UltimoMensajeEstatus
        {
            get
            {
                return _ultimoMensajeEstatus;
            }

            set
            {
                _ultimoMensajeEstatus = value;
            }
        }

        private DateTime? _fechaUltimaDescarga;
        /// <summary>
        /// Null means no value recorded. Unlike FechaCreacion, it does not fall back to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? FechaUltimaDescarga
        {
            get
            {
                return _fechaUltimaDescarga;
            }

            set
            {
                _fechaUltimaDescarga = value;
            }
        }

        private int _tienePendientes;
        /// <summary>
        /// An int despite its name. It takes any integer with no range check and defaults to 0.
        /// </summary>
        public int TienePendientes
        {
            get
            {
                return _tienePendientes;
            }

            set
            {
                _tienePendientes = value;
            }
        }

        private Guid? _ultimoDownloadGuid;
        public Guid? UltimoDownloadGuid
        {
            get
            {
                return _ultimoDownloadGuid;
            }

            set
            {
                _ultimoDownloadGuid = value;
            }
        }

        private DateTime? _fechaUltimoEstatusFiel;
        public DateTime? FechaUltimoEstatusFiel
        {
            get
            {
                return _fechaUltimoEstatusFiel;
            }

            set
            {
                _fechaUltimoEstatusFiel = value;
            }
        }

        private string _ultimoEstatusFiel;
        public string UltimoEstatusFiel
        {
            get
            {
                return _ultimoEstatusFiel;
            }

            set
            {
                _ultimoEstatusFiel = value;
            }
        }

        private string _votoFielInvalida;
        /// <summary>
        /// Free text with no link to TieneFIEL; null by default like every string property here.
        /// </summary>
        public string VotoFielInvalida
        {
            get
            {
                return _votoFielInvalida;
            }

            set
            {
                _votoFielInvalida = value;
            }
        }

        private int _documentosMigrados;
        /// <summary>
        /// DocumentosMigrados, MigracionIntentos and SchemaUpdateAttempts are plain ints the class
        /// never changes itself. A read-add-write from outside is not atomic if two threads share
        /// one instance.
        /// </summary>
        public int DocumentosMigrados
        {
            get
            {
                return _documentosMigrados;
            }

            set
            {
                _documentosMigrados = value;
            }
        }

        private int _migracionIntentos;
        public int MigracionIntentos
        {
            get
            {
                return _migracionIntentos;
            }

            set
            {
                _migracionIntentos = value;
            }
        }

        private string _addSchemaVersion;
        /// <summary>
        /// Stored as a string, so an ordinal comparison of versions is textual: "10" sorts before
        /// "9".
        /// </summary>
        public string AddSchemaVersion
        {
            get
            {
                return _addSchemaVersion;
            }

            set
            {
                _addSchemaVersion = value;
            }
        }

        private int _schemaUpdateAttempts;
        public int SchemaUpdateAttempts
        {
            get
            {
                return _schemaUpdateAttempts;
            }

            set
            {
                _schemaUpdateAttempts = value;
            }
        }

        #endregion

    }
}
