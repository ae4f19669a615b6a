using System;
using System.Reflection;
using IxreNex.Logger;

namespace IxreNex.ADD
{
    /// <summary>
    /// Bitácora de la aplicación de escritorio, sobre el Logger de IxreNex.
    /// </summary>
    public static class ApplicationLogger
    {
        public static void LogException(string message, Exception ex)
        {
            IxreNex.Logger.Logger.WriteLog(LoggerType.Error, message, MethodBase.GetCurrentMethod(), ex);
        }

        public static void LogInformation(string message)
        {
            IxreNex.Logger.Logger.WriteLog(LoggerType.Informacion, message, MethodBase.GetCurrentMethod(), null);
        }
    }
}
