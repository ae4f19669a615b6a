using IxreNex.Models;

namespace IxreNex.XmlDownload.Domain.Services
{
    /// <summary>
    /// Decide si el paso de una solicitud a un estado final (completada, con error o cancelada)
    /// debe descontarla de los pendientes de la empresa: solo cuando aún no estaba en uno.
    /// </summary>
    public static class RequestTerminalStateEvaluator
    {
        public static bool DebeDecrementarPendientes(int estatusActual, int estatusDestino)
        {
            return !EsTerminal(estatusActual) && EsTerminal(estatusDestino);
        }

        private static bool EsTerminal(int estatus)
        {
            return estatus == (int)EDownloadProgress.COMPLETADO
                || estatus >= (int)EDownloadProgress.ERROR;
        }
    }
}
