/*
 * Treats two queue items as equal when their ServiceKey.Key strings match under invariant-culture
 * comparison, so hash sets and dictionaries merge items that share a key.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.Models.Download
{
    public class ServiceQueueItemComparer : IEqualityComparer<ServiceQueueItem>
    {
        public bool Equals(ServiceQueueItem x, ServiceQueueItem y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x is null || y is null)
                return false;
            // Two distinct items without a key never match, even each other; only the same
            // instance passes, through the reference check above.
            if (x.ServiceKey?.Key == null || y.ServiceKey?.Key == null)
                return false;

            return x.ServiceKey.Key.Equals(y.ServiceKey.Key, StringComparison.InvariantCulture);
        }

        public int GetHashCode(ServiceQueueItem obj)
        {
            // Keyless or null items all hash to 0, which is consistent with Equals.
            if (obj == null || obj.ServiceKey?.Key == null) return 0;
            return obj.ServiceKey.Key.GetHashCode();
        }
    }
}
