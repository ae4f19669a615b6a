// Stand-in for SDKCONTPAQNGLib, the COM interop of the accounting system's SDK (sessions, pólizas,
// cheques and bank accounts of a company). COM and the SDK are not here: the objects can be created,
// every call reports on the error output that the SDK is not installed, and lookups find nothing
// (an empty guid, an id of 0).
using System;

namespace SDKCONTPAQNGLib
{
    internal static class SdkNoInstalado
    {
        internal static void Reporta(string llamada)
        {
            Console.Error.WriteLine("SDKCONTPAQNGLib: el SDK no está instalado en este equipo (" + llamada + ").");
        }
    }

    public class TSdkSesion
    {
        public void firmaUsuarioParams(string usuario, string contrasena) { SdkNoInstalado.Reporta("TSdkSesion.firmaUsuarioParams"); }
        public void abreEmpresa(string empresa) { SdkNoInstalado.Reporta("TSdkSesion.abreEmpresa"); }
        public void cierraEmpresa() { SdkNoInstalado.Reporta("TSdkSesion.cierraEmpresa"); }
    }

    public class TSdkPoliza
    {
        public void setSesion(TSdkSesion sesion) { SdkNoInstalado.Reporta("TSdkPoliza.setSesion"); }

        public string consultaGuid_buscaPorLlavePoliza_Tipo(int ejercicio, int periodo, int tipo, int numero)
        {
            SdkNoInstalado.Reporta("TSdkPoliza.consultaGuid_buscaPorLlavePoliza_Tipo");
            return "";
        }
    }

    public class TSdkCheque
    {
        public void setSesion(TSdkSesion sesion) { SdkNoInstalado.Reporta("TSdkCheque.setSesion"); }

        public string consultaGuid_buscaPorLlaveDocto(int idCuenta, int idDocumento, string codigo, string folio)
        {
            SdkNoInstalado.Reporta("TSdkCheque.consultaGuid_buscaPorLlaveDocto");
            return "";
        }
    }

    public class TSdkCuentaCheque
    {
        public int Id { get; private set; }

        public void setSesion(TSdkSesion sesion) { SdkNoInstalado.Reporta("TSdkCuentaCheque.setSesion"); }
        public void buscaPorCodigo(string codigo) { SdkNoInstalado.Reporta("TSdkCuentaCheque.buscaPorCodigo"); }
    }
}
