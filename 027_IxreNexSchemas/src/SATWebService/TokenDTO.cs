/*
 * Carries a token string together with an RFC value and two URL strings as plain get/set
 * properties over debugger-hidden fields. Nothing here parses or validates them.
 */
using System.Diagnostics;

namespace IxreNex.Schemas.SATWebService
{
  public class TokenDto
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string token;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string rfc;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string url;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string urlCertificate;

    public string Token
    {
      get
      {
        return this.token;
      }

      set
      {
        this.token = value;
      }
    }

    public string Rfc
    {
      get
      {
        return this.rfc;
      }

      set
      {
        this.rfc = value;
      }
    }

    public string Url
    {
      get
      {
        return this.url;
      }

      set
      {
        this.url = value;
      }
    }

    public string UrlCertificate
    {
      get
      {
        return this.urlCertificate;
      }

      set
      {
        this.urlCertificate = value;
      }
    }

    /// <summary>
    /// Assigns nothing, so every property reads null until a caller sets it.
    /// </summary>
    public TokenDto()
    {
    }
  }
}
