using System;
using IxreNex.XMLService.Infrastructure;

namespace IxreNex.Connect.Services
{
    /// <summary>
    /// El diagnóstico de las conexiones y llamadas a los hubs: líneas en la bitácora de
    /// diagnóstico del servicio (crash-diag.log, con EnableCrashDiagLog).
    /// </summary>
    internal static class SignalRDiagLogger
    {
        public static void Initialize() => CrashDiagLogger.Initialize();

        public static void Write(string level, string message, Exception ex = null)
        {
            if (ex != null)
                CrashDiagLogger.Error($"[SignalR] [{level}] {message}", ex);
            else
                CrashDiagLogger.Info($"[SignalR] [{level}] {message}");
        }
    }
}
