/*
 * Appends each message as a line to a log file.
 */
using System.IO;

namespace SATScrapper.Common
{
  public class Logger
  {
    public static void Write(string message)
    {
      // The path is rooted, so on Windows the file sits at the current drive's root; true means
      // append.
      StreamWriter file = new StreamWriter("\\log.txt", true);

      file.WriteLine(message);

      file.Close();
    }

    /// <summary>
    /// Writes a scraping failure's text (SyvaTec.Web.SATScrapService).
    /// </summary>
    public static void Log(SyvaTec.Common.ScrappingError error)
    {
      Write(error.Error);
    }
  }
}
