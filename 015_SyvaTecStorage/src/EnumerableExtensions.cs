using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

public static class EnumerableExtensions
{
    /// <summary>
    /// Intenta obtener el primer valor del diccionario que cumpla con el criterio.
    /// Si no hay coincidencia, retorna un valor predeterminado.
    /// </summary>
    public static bool TryFirstOrDefault<TKey, TValue>(
        this ConcurrentDictionary<TKey, TValue> source,
        Func<TValue, bool> predicate,
        out TValue value)
    {
        // Enumerates a snapshot of the values, so entries added or removed by other threads during
        // the loop may not be seen; with several matches, which one is returned depends on
        // dictionary order.
        foreach (var item in source.Values)
        {
            if (predicate(item))
            {
                value = item;
                return true;
            }
        }

        // On no match the out value is the type's default, e.g. null for reference types.
        value = default!;
        return false;
    }

    /// <summary>
    /// Obtiene todos los valores que cumplen con el criterio de búsqueda.
    /// Retorna `true` si se encontraron coincidencias, `false` si no.
    /// </summary>
    public static bool TryWhere<TKey, TValue>(
        this ConcurrentDictionary<TKey, TValue> source,
        Func<TValue, bool> predicate,
        out List<TValue> values)
    {
        // An empty result still yields an empty list, never null, so callers can iterate without
        // checking.
        values = source.Values.Where(predicate).ToList();
        return values.Count > 0;
    }

    /// <summary>
    /// Elimina datos de un ConcurrentDictionary que cumplan con un predicado.
    /// Retorna `true` si se eliminó al menos un elemento, `false` si no se encontró nada.
    /// </summary>
    public static bool TryRemoveWhere<TKey, TValue>(
        this ConcurrentDictionary<TKey, TValue> source,
        Func<TValue, bool> predicate,
        out List<TValue> removedValues)
    {
        removedValues = new();

        foreach (var key in source.Keys.ToList()) // Se clona la lista de claves para evitar modificaciones concurrentes
        {
            // The key may already be gone from another thread, so both the lookup and the removal
            // are checked rather than assumed.
            if (source.TryGetValue(key, out var value) && predicate(value))
            {
                // Only values this call actually removed are reported; a concurrent removal
                // between the check and here is skipped.
                if (source.TryRemove(key, out var newType))
                {
                    removedValues.Add(newType);
                }
            }
        }

        return removedValues.Count > 0;
    }
}
