/*
 * Carries one downloaded document record, built from plain get/set properties over debugger-hidden
 * fields. It covers issuer and receiver identifiers, dates, amount, cancellation state and
 * download-tracking fields. Two read-only properties turn these values into display text.
 * EstadoVisualizado combines the cancellation date and Estatus. EstatusDescargaVisualizado
 * combines EstatusDescarga and the ADD flag, and falls back to GetEstatusDescargaVisualizado. The
 * constructor seeds UrlDescarga and the two scrap flags, and every other field starts at its type
 * default.
 */
using System;
using System.Diagnostics;

namespace IxreNex.Schemas.DownloadOrchestrator
{
  public partial class DownloadReqDocument
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid id;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid uuid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string rfcEmisor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nombreEmisor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string rfcReceptor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nombreReceptor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string rfcPac;

    /// <summary>
    /// Non-nullable dates such as fechaEmision and fechaCertificacionSat read as DateTime.MinValue
    /// until assigned, so "not set" cannot be told apart from that value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime fechaEmision;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime fechaCertificacionSat;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double monto;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string efectoComprobante;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string estatus;

    /// <summary>
    /// Null means no cancellation date is recorded, and EstadoVisualizado then reports "Vigente"
    /// whatever Estatus holds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime? fechaCancelacion;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string estadoCancelacion;

    /// <summary>
    /// Stored as a Guid, unlike guidCompany, which is a string; CompanyDownloadRequestStatus uses
    /// the same split between its DownloadGuid and CompanyGuid.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid downloadGuid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int packageId;

    /// <summary>
    /// Cast to int inside EstatusDescargaVisualizado so it can be compared with the value from
    /// DownloadStatusValues.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ECFDIDownloadStatus estatusDescarga;

    /// <summary>
    /// esEmitidos and esRecibidos are independent flags; nothing in this class keeps them
    /// exclusive, so both or neither can be true.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool esEmitidos;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool esRecibidos;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string error;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string directorio;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string referencia;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string observaciones;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string proceso;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string responsable;

    /// <summary>
    /// When true, EstatusDescargaVisualizado reports "Cargado al ADD" whatever EstatusDescarga
    /// holds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool add;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string guidCompany;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string urlDescarga;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool scrapWaitLink;

    /// <summary>
    /// Nullable like fechaScrapLimite and fechaCancelacion, so null marks an absent value rather
    /// than Guid.Empty.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid? dslid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool scrapLimite;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime? fechaScrapLimite;

    public Guid Id
    {
      get
      {
        return this.id;
      }

      set
      {
        this.id = value;
      }
    }

    public Guid Uuid
    {
      get
      {
        return this.uuid;
      }

      set
      {
        this.uuid = value;
      }
    }

    public string RfcEmisor
    {
      get
      {
        return this.rfcEmisor;
      }

      set
      {
        this.rfcEmisor = value;
      }
    }

    public string NombreEmisor
    {
      get
      {
        return this.nombreEmisor;
      }

      set
      {
        this.nombreEmisor = value;
      }
    }

    public string RfcReceptor
    {
      get
      {
        return this.rfcReceptor;
      }

      set
      {
        this.rfcReceptor = value;
      }
    }

    public string NombreReceptor
    {
      get
      {
        return this.nombreReceptor;
      }

      set
      {
        this.nombreReceptor = value;
      }
    }

    public string RfcPac
    {
      get
      {
        return this.rfcPac;
      }

      set
      {
        this.rfcPac = value;
      }
    }

    public DateTime FechaEmision
    {
      get
      {
        return this.fechaEmision;
      }

      set
      {
        this.fechaEmision = value;
      }
    }

    public DateTime FechaCertificacionSat
    {
      get
      {
        return this.fechaCertificacionSat;
      }

      set
      {
        this.fechaCertificacionSat = value;
      }
    }

    public double Monto
    {
      get
      {
        return this.monto;
      }

      set
      {
        this.monto = value;
      }
    }

    public string EfectoComprobante
    {
      get
      {
        return this.efectoComprobante;
      }

      set
      {
        this.efectoComprobante = value;
      }
    }

    public string Estatus
    {
      get
      {
        return this.estatus;
      }

      set
      {
        this.estatus = value;
      }
    }

    public DateTime? FechaCancelacion
    {
      get
      {
        return this.fechaCancelacion;
      }

      set
      {
        this.fechaCancelacion = value;
      }
    }

    public string EstadoCancelacion
    {
      get
      {
        return this.estadoCancelacion;
      }

      set
      {
        this.estadoCancelacion = value;
      }
    }

    public Guid DownloadGuid
    {
      get
      {
        return this.downloadGuid;
      }

      set
      {
        this.downloadGuid = value;
      }
    }

    public int PackageId
    {
      get
      {
        return this.packageId;
      }

      set
      {
        this.packageId = value;
      }
    }

    public ECFDIDownloadStatus EstatusDescarga
    {
      get
      {
        return this.estatusDescarga;
      }

      set
      {
        this.estatusDescarga = value;
      }
    }

    public bool EsEmitidos
    {
      get
      {
        return this.esEmitidos;
      }

      set
      {
        this.esEmitidos = value;
      }
    }

    public bool EsRecibidos
    {
      get
      {
        return this.esRecibidos;
      }

      set
      {
        this.esRecibidos = value;
      }
    }

    public string Error
    {
      get
      {
        return this.error;
      }

      set
      {
        this.error = value;
      }
    }

    public string Directorio
    {
      get
      {
        return this.directorio;
      }

      set
      {
        this.directorio = value;
      }
    }

    public string Referencia
    {
      get
      {
        return this.referencia;
      }

      set
      {
        this.referencia = value;
      }
    }

    public string Observaciones
    {
      get
      {
        return this.observaciones;
      }

      set
      {
        this.observaciones = value;
      }
    }

    public string Proceso
    {
      get
      {
        return this.proceso;
      }

      set
      {
        this.proceso = value;
      }
    }

    public string Responsable
    {
      get
      {
        return this.responsable;
      }

      set
      {
        this.responsable = value;
      }
    }

    public bool ADD
    {
      get
      {
        return this.add;
      }

      set
      {
        this.add = value;
      }
    }

    public string GuidCompany
    {
      get
      {
        return this.guidCompany;
      }

      set
      {
        this.guidCompany = value;
      }
    }

    public string UrlDescarga
    {
      get
      {
        return this.urlDescarga;
      }

      set
      {
        this.urlDescarga = value;
      }
    }

    public bool ScrapWaitLink
    {
      get
      {
        return this.scrapWaitLink;
      }

      set
      {
        this.scrapWaitLink = value;
      }
    }

    public Guid? DSLID
    {
      get
      {
        return this.dslid;
      }

      set
      {
        this.dslid = value;
      }
    }

    public bool ScrapLimite
    {
      get
      {
        return this.scrapLimite;
      }

      set
      {
        this.scrapLimite = value;
      }
    }

    public DateTime? FechaScrapLimite
    {
      get
      {
        return this.fechaScrapLimite;
      }

      set
      {
        this.fechaScrapLimite = value;
      }
    }

    /// <summary>
    /// Reports "Cancelado" only when a cancellation date exists and Estatus, lower-cased, equals
    /// "cancelado"; otherwise it reports "Vigente". The &amp;&amp; short-circuits, so Estatus may
    /// be null while FechaCancelacion is null, but Estatus must be non-null once a date is set, or
    /// ToLower throws. For example, a date with "CANCELADO" gives "Cancelado", while "Cancelado"
    /// without a date gives "Vigente".
    /// </summary>
    public string EstadoVisualizado
    {
      get
      {
        return this.FechaCancelacion.HasValue && this.Estatus.ToLower() == "cancelado" ? "Cancelado" : "Vigente";
      }
    }

    /// <summary>
    /// Checks two conditions in order. First it compares the int-cast EstatusDescarga with the
    /// value from DownloadStatusValues, and then it tests ADD. If either is true, the result is
    /// "Cargado al ADD". Because || short-circuits, GetEstatusDescargaVisualizado runs only when
    /// both are false. With ADD true and any status, the text is "Cargado al ADD".
    /// </summary>
    public string EstatusDescargaVisualizado
    {
      get
      {
        return StatusComparer.AreEqual((int)this.EstatusDescarga, DownloadStatusValues.Get(775117605)) || this.ADD ? "Cargado al ADD" : this.GetEstatusDescargaVisualizado();
      }
    }

    /// <summary>
    /// Leaves every field not set here at its default: strings null, Guids empty, numbers zero and
    /// nullables null.
    /// </summary>
    public DownloadReqDocument()
    {
      // UrlDescarga starts as an empty string rather than null, so a fresh instance can be read
      // without a null check; the other string properties start null.
      this.urlDescarga = string.Empty;
      // Each scrap flag becomes true when its defaults lookup returns any nonzero number, and
      // false on zero.
      this.scrapWaitLink = ScrapWaitLinkDefaults.Get(-121535634) != 0;
      this.scrapLimite = ScrapLimitDefaults.Get(709271397) != 0;
    }
  }
}
