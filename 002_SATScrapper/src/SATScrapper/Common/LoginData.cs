/*
 * Base login credentials; FIELLoginData sets certificate, key and password, PasswordLoginData sets
 * RFC and password.
 */
using SATScrapper.Common;
namespace SATScrapper.Common
{
  public class LoginData
  {
    public string Password { get; set; }

    public string Cer { get; set; }

    public string Key { get; set; }

    public string RFC { get; set; }
  }
}
