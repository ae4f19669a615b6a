/*
 * Filters a concurrent dictionary's values with a predicate into a new list, returning true only
 * when something matched.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

public static class EnumerableExtensions
{
    public static bool TryWhere<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> source, System.Func<TValue, bool> predicate, out List<TValue> values)
    {
        values = source.Values.Where(predicate).ToList();
        return values.Count > 0;
    }
}
