/*
 * One configuration entry held as three strings: type, name and value.
 */
namespace SATScrapper.Common
{
  public class Configuration
  {
    public string type { get; set; }

    public string name { get; set; }

    public string value { get; set; }
  }
}
