using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace IxreNex.Models.Queue
{
    /// <summary>
    /// Comparador específico para ServiceQueueItem que compara basándose en ServiceKey.Key
    /// </summary>
    public class ServiceQueueItemComparer : IEqualityComparer<ServiceQueueItem>
    {
        /// <summary>
        /// Compara dos ServiceQueueItem basándose en su ServiceKey.Key
        /// </summary>
        public bool Equals(ServiceQueueItem? x, ServiceQueueItem? y)
        {
            // The same instance, or two nulls, is equal.
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // An item without a key never matches anything, not even another keyless item.
            if (x.ServiceKey?.Key == null || y.ServiceKey?.Key == null) return false;

            // Ordinal comparison, so keys differing only in case stay distinct.
            return x.ServiceKey.Key.Equals(y.ServiceKey.Key, StringComparison.Ordinal);
        }

        /// <summary>
        /// Genera el hash code basado en ServiceKey.Key
        /// </summary>
        public int GetHashCode(ServiceQueueItem obj)
        {
            // Null and keyless items all hash to 0; Equals never treats them as equal, so they
            // stay separate entries.
            if (obj == null || obj.ServiceKey?.Key == null)
                return 0;

            return obj.ServiceKey.Key.GetHashCode();
        }
    }
}
