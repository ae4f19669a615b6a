using System.Net.Sockets;
using System.Net.WebSockets;

namespace IxreNex.Models.Cliente
{
    /// <summary>
    /// Only Timeout is marked as retryable; the other categories are not marked for retry.
    /// </summary>
    public enum ErrorCategory
    {
        Timeout,  // Error temporal - permitir retry
        ConnectionFailed, // Error de conexión - servidor down o no existe  
        ServerUnavailable, // Servidor rechazó la conexión
        DataError, // Error en formato de datos o JSON
        Unknown,
    }
}
