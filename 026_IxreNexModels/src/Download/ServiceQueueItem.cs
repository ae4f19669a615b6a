using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models.Download
{
    /// <summary>
    /// One queued package; identity comes from the ServiceKey built from the package, not from the
    /// priority.
    /// </summary>
    public class ServiceQueueItem
    {
        public ServiceQueueItem(DownloadReqPackage package, EPriority priority)
        {
            Package = package;
            // The key is taken once at construction, so later changes to the package do not change
            // it.
            ServiceKey = new ServiceKey(package);
            Priority = priority;
        }

        public ServiceKey ServiceKey { get; private set; }

        public DownloadReqPackage Package { get; private set; }

        public EPriority Priority { get; set; }

        /// <summary>
        /// Compares the key strings. Does not override object.Equals, so collections compare items
        /// by reference unless given ServiceQueueItemComparer.
        /// </summary>
        public virtual bool Equals(ServiceQueueItem item)
        {
            return ServiceKey.Key == item.ServiceKey.Key;
        }
    }
}
