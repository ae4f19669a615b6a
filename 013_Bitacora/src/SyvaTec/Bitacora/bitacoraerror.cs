/*
 * A plain data holder with three settable string properties: UUID, Archivo and Causa.
 */
namespace SyvaTec.Bitacora
{
  public class BitacoraError
  {
    public string UUID
    {
      get;
      set;
    }

    public string Archivo
    {
      get;
      set;
    }

    public string Causa
    {
      get;
      set;
    }
  }
}
