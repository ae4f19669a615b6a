/*
 * Returns the Bitacora folder under the system temp path, creating it first if it is missing.
 */
using System.IO;

namespace SyvaTec.Bitacora
{
  internal static class BitacoraFile
  {
    public static string GetTempDirectory()
    {
      string str1 = Path.Combine(Path.GetTempPath(), "Bitacora");
      if (!Directory.Exists(str1))
        Directory.CreateDirectory(str1);
      string str2 = str1;
      return str2;
    }
  }
}
