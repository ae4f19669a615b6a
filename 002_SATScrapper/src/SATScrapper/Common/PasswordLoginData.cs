/*
 * Login data built from an RFC and password; RFC is redeclared but stored in the base property.
 */
using SATScrapper.Common;
namespace SATScrapper.Common
{
  public class PasswordLoginData : LoginData
  {
    public new string RFC { get => base.RFC; set => base.RFC = value; }

    public PasswordLoginData(string rfc, string password)
    {
      RFC = rfc;
      Password = password;
    }
  }
}
