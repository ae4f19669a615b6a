using System.Threading.Tasks;

namespace IxreNex.Abstractions.Connect
{
    /// <summary>
    /// Host de SignalR para las notificaciones de CFDI en tiempo real.
    /// Gestiona el ciclo de vida del servidor SignalR.
    /// </summary>
    public interface ISignalRHost
    {
        /// <summary>
        /// Inicia el servidor SignalR en el puerto configurado.
        /// No hace nada si ya está corriendo.
        /// </summary>
        void Start();

        /// <summary>
        /// Detiene el servidor SignalR correctamente
        /// </summary>
        void Stop();

        /// <summary>
        /// Reinicia el servidor SignalR (Stop + Start)
        /// </summary>
        void Restart();

        /// <summary>
        /// Libera recursos del servidor
        /// </summary>
        void Dispose();
        /// <summary>
        /// Verifica si el servidor SignalR está corriendo correctamente
        /// </summary>
        Task<bool> IsHealthyAsync();

        /// <summary>
        /// Obtiene el puerto actual en el que está corriendo el servidor
        /// </summary>
        int GetCurrentPort();
    }
}
