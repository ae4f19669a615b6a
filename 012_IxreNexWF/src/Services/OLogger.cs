using System.Reflection;
using IxreNex.Logger;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Bitácora por componente (visor, descargas) sobre el Logger de IxreNex.
    /// </summary>
    public class OLogger
    {
        private readonly string _name;

        private OLogger(string name)
        {
            _name = name;
        }

        public static OLogger Get(string name)
        {
            return new OLogger(name);
        }

        public void Info(string message)
        {
            Logger.Logger.WriteLog(LoggerType.Informacion, $"[{_name}] {message}", MethodBase.GetCurrentMethod(), null);
        }
    }
}
