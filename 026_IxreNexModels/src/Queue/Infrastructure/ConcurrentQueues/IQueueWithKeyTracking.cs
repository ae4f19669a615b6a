using System.Collections.Generic;

namespace IxreNex.Models.Queue.Infrastructure.ConcurrentQueues
{
    /// <summary>
    /// Base para colas que si resguardan los items en un diccionario para evitar duplicidad
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IQueueWithKeyTracking<T> : IEnumerable<T> where T : class
    {
        /// <summary>
        /// Encola un ítem evitando duplicados basándose en su clave
        /// </summary>
        /// <param name="item">Ítem a encolar</param>
        void Enqueue(T item);

        /// <summary>
        /// Desencola un ítem de forma thread-safe.
        /// </summary>
        /// <param name="result">Ítem extraído de la cola</param>
        /// <returns>True si se desencoló exitosamente, False si la cola está vacía</returns>
        bool TryDequeue(out T result);

        /// <summary>
        /// Libera la clave de un ítem
        /// </summary>
        /// <param name="key">Clave a liberar</param>
        bool TryReleaseKey(string key);

        /// <summary>
        /// Verifica si existe un ítem con la clave proporcionada
        /// </summary>
        /// <param name="key">Clave a verificar</param>
        /// <returns>True si existe, False en caso contrario</returns>
        bool ContainsKey(string key);

        /// <summary>
        /// Limpia todos los elementos de la cola y el índice
        /// </summary>
        void Clear();

        /// <summary>
        /// Obtiene la lista de todas las claves activas
        /// </summary>
        /// <returns>Lista de claves activas</returns>
        List<string> GetActiveKeys();

        /// <summary>
        /// Obtiene la cantidad de elementos que contiene la cola
        /// </summary>
        /// <returns>Cantidad de elementos</returns>
        int Count();
    }
}
