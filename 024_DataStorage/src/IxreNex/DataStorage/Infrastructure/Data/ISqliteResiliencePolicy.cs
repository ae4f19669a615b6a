using System;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.DataStorage.Infrastructure.Data
{
    /// <summary>
    /// Política de resiliencia para operaciones SQLite con reintentos y retrasos progresivos.
    /// Maneja excepciones específicas de SQLite como busy timeout, locked y I/O errors.
    /// </summary>
    public interface ISqliteResiliencePolicy
    {
        /// <summary>
        /// Ejecuta una operación sincrónica con reintentos automáticos en caso de excepciones retryables.
        /// </summary>
        /// <param name="action">Acción a ejecutar.</param>
        /// <param name="operationName">Nombre de la operación (para logging).</param>
        /// <param name="cancellationToken">Token de cancelación.</param>
        /// <returns>True si se ejecutó exitosamente, False si se agotaron los reintentos.</returns>
        Task<bool> ExecuteAsync(Action action, string operationName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Ejecuta una operación sincrónica con retorno de valor y reintentos automáticos.
        /// </summary>
        /// <typeparam name="T">Tipo de retorno.</typeparam>
        /// <param name="action">Función a ejecutar.</param>
        /// <param name="operationName">Nombre de la operación (para logging).</param>
        /// <param name="cancellationToken">Token de cancelación.</param>
        /// <returns>Resultado de la operación.</returns>
        Task<T> ExecuteAsync<T>(Func<T> action, string operationName, CancellationToken cancellationToken = default);
    }
}
