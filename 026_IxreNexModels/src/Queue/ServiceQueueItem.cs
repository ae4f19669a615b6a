/*
 * Wraps a DownloadReqPackage with an EPriority and a ServiceKey built from that package at
 * construction. The key's Key string is the value the queues deduplicate on.
 */
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Queue.Enums;

namespace IxreNex.Models.Queue
{
    public class ServiceQueueItem
    {
        public ServiceQueueItem(DownloadReqPackage package, Enums.EPriority priority)
        {
            Package = package;
            ServiceKey = new ServiceKey(package);
            Priority = priority;
        }

        public ServiceKey ServiceKey { get; private set; }
        public DownloadReqPackage Package { get; private set; }
        public Enums.EPriority Priority { get; set; }

        /// <summary>
        /// Matches on ServiceKey.Key alone, so items with different priorities or packages can
        /// still compare equal.
        /// </summary>
        public virtual bool Equals(ServiceQueueItem item)
        {
            return ServiceKey.Key == item.ServiceKey.Key;
        }
    }
}
