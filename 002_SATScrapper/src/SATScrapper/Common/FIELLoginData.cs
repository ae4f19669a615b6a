/*
 * Certificate-and-key login data, with extra fields for Base64 forms and a processSelenium flag.
 */
using SATScrapper.Common;
namespace SATScrapper.Common
{
  public class FIELLoginData : LoginData
  {
    /// <summary>
    /// Cer and Key are redeclared but forward to the base, so both views share one value.
    /// </summary>
    public new string Cer { get => base.Cer; set => base.Cer = value; }

    public new string Key { get => base.Key; set => base.Key = value; }

    public string CerB64 { get; set; }

    public string KeyB64 { get; set; }

    public bool processSelenium { get; set; }

    public FIELLoginData(string cer, string key, string password)
    {
      Cer = cer;
      Key = key;
      Password = password;
    }
  }
}
