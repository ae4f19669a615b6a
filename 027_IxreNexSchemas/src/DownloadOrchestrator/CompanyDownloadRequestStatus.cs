/*
 * Holds one status record for a company's download request: a company identifier kept as a string,
 * a download Guid, two timestamps and a process label. Each is a plain get/set property over a
 * debugger-hidden field, with no validation or derived values, so the debugger view shows only the
 * properties.
 */
using System;
using System.Diagnostics;

namespace IxreNex.Schemas.DownloadOrchestrator
{
  public class CompanyDownloadRequestStatus
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string companyGuid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime lastRequestDateValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string lastRequestOnProcessValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime requestDateValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid downloadGuid;

    public string CompanyGuid
    {
      get
      {
        return this.companyGuid;
      }

      set
      {
        this.companyGuid = value;
      }
    }

    /// <summary>
    /// Unset DateTime properties here read as DateTime.MinValue, because DateTime is a value type
    /// and the empty constructor assigns nothing; lastRequestOnProcess and CompanyGuid start null.
    /// </summary>
    public DateTime lastRequestDate
    {
      get
      {
        return this.lastRequestDateValue;
      }

      set
      {
        this.lastRequestDateValue = value;
      }
    }

    public string lastRequestOnProcess
    {
      get
      {
        return this.lastRequestOnProcessValue;
      }

      set
      {
        this.lastRequestOnProcessValue = value;
      }
    }

    public DateTime requestDate
    {
      get
      {
        return this.requestDateValue;
      }

      set
      {
        this.requestDateValue = value;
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

    public CompanyDownloadRequestStatus()
    {
    }
  }
}
