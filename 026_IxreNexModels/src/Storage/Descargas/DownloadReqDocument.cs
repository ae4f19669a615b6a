/*
 * Holds the stored state of one downloaded document as private fields behind plain get/set
 * properties, and derives two display strings from that state. EstadoVisualizado reduces the
 * cancellation date and Estatus to either "Cancelado" or "Vigente". EstatusDescargaVisualizado
 * maps the download status to a label and hands most values to a private helper, which in turn
 * reads EstadoVisualizado and DirectorioArchivo. Neither derived string is stored, so both are
 * recomputed on every read and follow any later change to the fields they depend on. The setters
 * do no validation.
 */
using System;

namespace IxreNex.Models.Storage.Descargas
{
    [Serializable]
    public partial class DownloadReqDocument
    {
        /// <summary>
        /// With [Serializable], field-based serialization captures the private fields rather than
        /// the properties. Renaming a field therefore changes the serialized shape even when the
        /// property name stays the same.
        /// </summary>
        private int _id;

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        private System.Guid _uuid;

        public System.Guid Uuid
        {
            get
            {
                return _uuid;
            }

            set
            {
                _uuid = value;
            }
        }

        private System.Guid _downloadGuid;

        public System.Guid DownloadGuid
        {
            get
            {
                return _downloadGuid;
            }

            set
            {
                _downloadGuid = value;
            }
        }

        private int _packageId;

        public int PackageId
        {
            get
            {
                return _packageId;
            }

            set
            {
                _packageId = value;
            }
        }

        private System.Guid _guidCompany;

        public System.Guid GuidCompany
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

        private string _rfcEmisor;

        public string RfcEmisor
        {
            get
            {
                return _rfcEmisor;
            }

            set
            {
                _rfcEmisor = value;
            }
        }

        private string _nombreEmisor;

        public string NombreEmisor
        {
            get
            {
                return _nombreEmisor;
            }

            set
            {
                _nombreEmisor = value;
            }
        }

        private string _rfcReceptor;

        public string RfcReceptor
        {
            get
            {
                return _rfcReceptor;
            }

            set
            {
                _rfcReceptor = value;
            }
        }

        private string _nombreReceptor;

        public string NombreReceptor
        {
            get
            {
                return _nombreReceptor;
            }

            set
            {
                _nombreReceptor = value;
            }
        }

        private string _rfcPac;

        public string RfcPac
        {
            get
            {
                return _rfcPac;
            }

            set
            {
                _rfcPac = value;
            }
        }

        /// <summary>
        /// This date is non-nullable, so an unset emission date reads as DateTime.MinValue rather
        /// than null. FechaCertificacionSat behaves the same way.
        /// </summary>
        private System.DateTime _fechaEmision;

        public System.DateTime FechaEmision
        {
            get
            {
                return _fechaEmision;
            }

            set
            {
                _fechaEmision = value;
            }
        }

        private System.DateTime _fechaCertificacionSat;

        public System.DateTime FechaCertificacionSat
        {
            get
            {
                return _fechaCertificacionSat;
            }

            set
            {
                _fechaCertificacionSat = value;
            }
        }

        /// <summary>
        /// The amount is kept as text; nothing in this class parses, rounds or formats it.
        /// </summary>
        private string _monto;

        public string Monto
        {
            get
            {
                return _monto;
            }

            set
            {
                _monto = value;
            }
        }

        private string _efectoComprobante;

        public string EfectoComprobante
        {
            get
            {
                return _efectoComprobante;
            }

            set
            {
                _efectoComprobante = value;
            }
        }

        /// <summary>
        /// EstadoVisualizado compares this value case-insensitively against "cancelado", but only
        /// when FechaCancelacion has a value.
        /// </summary>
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

        /// <summary>
        /// A null date makes EstadoVisualizado report "Vigente" whatever Estatus holds.
        /// </summary>
        private Nullable<DateTime> _fechaCancelacion;

        public Nullable<System.DateTime> FechaCancelacion
        {
            get
            {
                return _fechaCancelacion;
            }

            set
            {
                _fechaCancelacion = value;
            }
        }

        private string _estadoCancelacion;

        public string EstadoCancelacion
        {
            get
            {
                return _estadoCancelacion;
            }

            set
            {
                _estadoCancelacion = value;
            }
        }

        /// <summary>
        /// This status drives both display properties. The integer values 7, 2 and 8 get special
        /// handling there; other values show the enum member's name.
        /// </summary>
        private ECFDIDownloadStatus _estatusDescarga;

        public ECFDIDownloadStatus EstatusDescarga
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

        /// <summary>
        /// EsEmitidos and EsRecibidos are independent flags, and nothing here stops both, or
        /// neither, from being true.
        /// </summary>
        private bool _esEmitidos;

        public bool EsEmitidos
        {
            get
            {
                return _esEmitidos;
            }

            set
            {
                _esEmitidos = value;
            }
        }

        private bool _esRecibidos;

        public bool EsRecibidos
        {
            get
            {
                return _esRecibidos;
            }

            set
            {
                _esRecibidos = value;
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

        /// <summary>
        /// The status helper reads this value, trims and lower-cases it, and checks for a ".pdf"
        /// ending; a null value is treated as empty.
        /// </summary>
        private string _directorioArchivo;

        public string DirectorioArchivo
        {
            get
            {
                return _directorioArchivo;
            }

            set
            {
                _directorioArchivo = value;
            }
        }

        private string _referencia;

        public string Referencia
        {
            get
            {
                return _referencia;
            }

            set
            {
                _referencia = value;
            }
        }

        private string _observaciones;

        public string Observaciones
        {
            get
            {
                return _observaciones;
            }

            set
            {
                _observaciones = value;
            }
        }

        private string _proceso;

        public string Proceso
        {
            get
            {
                return _proceso;
            }

            set
            {
                _proceso = value;
            }
        }

        private string _responsable;

        public string Responsable
        {
            get
            {
                return _responsable;
            }

            set
            {
                _responsable = value;
            }
        }

        private bool _add;

        public bool ADD
        {
            get
            {
                return _add;
            }

            set
            {
                _add = value;
            }
        }

        /// <summary>
        /// This is a plain counter with no upper bound or reset logic in this class.
        /// </summary>
        private int _addRetryCount;

        public int ADDRetryCount
        {
            get
            {
                return _addRetryCount;
            }

            set
            {
                _addRetryCount = value;
            }
        }

        private string _urlDescarga;

        public string UrlDescarga
        {
            get
            {
                return _urlDescarga;
            }

            set
            {
                _urlDescarga = value;
            }
        }

        private bool _scrapWaitLink;

        public bool ScrapWaitLink
        {
            get
            {
                return _scrapWaitLink;
            }

            set
            {
                _scrapWaitLink = value;
            }
        }

        /// <summary>
        /// Being nullable, an absent value stays distinguishable from Guid.Empty.
        /// </summary>
        private Nullable<System.Guid> _dslid;

        public Nullable<System.Guid> DSLID
        {
            get
            {
                return _dslid;
            }

            set
            {
                _dslid = value;
            }
        }

        private bool _scrapLimite;

        public bool ScrapLimite
        {
            get
            {
                return _scrapLimite;
            }

            set
            {
                _scrapLimite = value;
            }
        }

        private Nullable<DateTime> _fechaScrapLimite;

        public Nullable<System.DateTime> FechaScrapLimite
        {
            get
            {
                return _fechaScrapLimite;
            }

            set
            {
                _fechaScrapLimite = value;
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so Estatus is read only when a cancellation date exists,
        /// and then it must be non-null because ToLower is called on it directly. For example, a
        /// set date with Estatus "CANCELADO" gives "Cancelado", while a null date with the same
        /// Estatus gives "Vigente".
        /// </summary>
        public string EstadoVisualizado
        {
            get
            {
                if (this.FechaCancelacion.HasValue && (this.Estatus.ToLower() == "cancelado"))
                {
                    return "Cancelado";
                }
                else
                {
                    return "Vigente";
                }
            }
        }

        /// <summary>
        /// Computes the label for every status the public property does not handle first.
        /// Enum.GetName returns null for a value with no declared member, so name falls back to an
        /// empty string in that case.
        /// </summary>
        private string GetEstatusDescargaVisualizado()
        {
            string name = Enum.GetName(typeof(ECFDIDownloadStatus), this.EstatusDescarga)?.ToUpper().Trim() ?? "";
            // The cancelled-PDF test runs before the test for 8. A cancelled document with status
            // 8 and DirectorioArchivo " Acuse.PDF " therefore yields "SOLO ACUSE", not "NO
            // DISPONIBLE". The != 7 guard mirrors the public property, which already returns for
            // 7.
            if (((int)this.EstatusDescarga != 7) && (this.EstadoVisualizado == "Cancelado"))
            {
                string esAcuse = this.DirectorioArchivo ?? string.Empty;
                // Trim followed by ToLower makes the match tolerant of spacing and case: "x.PDF "
                // matches, but "x.pdf.zip" does not.
                if (esAcuse.Trim().ToLower().EndsWith(".pdf"))
                {
                    return "SOLO ACUSE";
                }
            }
            if ((int)this.EstatusDescarga == 8)
            {
                return "NO DISPONIBLE";
            }
            return name;
        }

        /// <summary>
        /// Statuses 7 and 2 are checked before anything else, so they skip the helper's
        /// cancelled-PDF and 8 rules entirely.
        /// </summary>
        public string EstatusDescargaVisualizado
        {
            get
            {
                if ((int)this.EstatusDescarga == 7)
                {
                    return "Cargado al ADD";
                }
                else if ((int)this.EstatusDescarga == 2)
                {
                    // Status 2 always shows the upper-cased name of CONDOCUMENTO rather than the
                    // name of whichever member holds 2. "DESCARGADO" is used only if GetName
                    // returns null.
                    return Enum.GetName(typeof(ECFDIDownloadStatus), ECFDIDownloadStatus.CONDOCUMENTO)?.ToUpper().Trim() ?? "DESCARGADO";
                }
                else
                {
                    return this.GetEstatusDescargaVisualizado();
                }
            }
        }

        /// <summary>
        /// Only UrlDescarga starts as an empty string. Every other string field starts null,
        /// including Estatus, which EstadoVisualizado dereferences once a cancellation date is set.
        /// </summary>
        public DownloadReqDocument()
        {
            this._urlDescarga = string.Empty;
        }
    }
}
