/*
 * Parameters for one query: state, issuer, type, a year-month-day date, a flag to force
 * downloading by day, a complement and a directory.
 */
using System;
namespace SATScrapper.Common
{
  public class QueryParameter
  {
    public int State { get; set; }

    public string Issuer { get; set; }

    public string Type { get; set; }

    public int Year { get; set; }

    public int Month { get; set; }

    public int Day { get; set; }

    public bool ForzarDescargaPorDia { get; set; }

    public string Complement { get; set; }

    public string Directory { get; set; }

    public QueryParameter()
    {
    }
  }
}
