/*
 * Wraps a download package with a priority and a key built from its company GUID and package id.
 * The comparer treats items whose key strings match ignoring case as equal, so hash-based
 * collections and Distinct keep one item per company and package.
 */
using System.Collections.Generic;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.Models.Download;

namespace IxreNex.XmlDownload.Models
{
	public class ServiceQueueItem
	{
		/// <summary>
		/// Lower numbers mean more urgent, so ascending order puts URGENT first.
		/// </summary>
		public enum EPriority
		{
			URGENT = 0,
			HIGH = 1,
			LOW = 2
		}

		public ServiceQueueItem(DownloadReqPackage package, EPriority priority)
		{
			Package = package;
			ServiceKey = new ServiceKey(package.GuidCompany.ToString(), package.Id);
			Priority = priority;
		}

		public ServiceKey ServiceKey { get; private set; }
		public DownloadReqPackage Package { get; private set; }
		public EPriority Priority { get; set; }

		/// <summary>
		/// Compares the key strings as ServiceQueueItemComparer does, ignoring case.
		/// </summary>
		public virtual bool Equals(ServiceQueueItem item)
		{
			return string.Equals(this.ServiceKey.Key, item.ServiceKey.Key, System.StringComparison.OrdinalIgnoreCase);
		}
	}

	public class ServiceQueueItemComparer : IEqualityComparer<ServiceQueueItem>
	{
		public bool Equals(ServiceQueueItem x, ServiceQueueItem y)
		{
			// Reference equality, which also makes two nulls equal.
			if (x == y)
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}
			else if (x.ServiceKey?.Key == null || y.ServiceKey?.Key == null)
			{
				// Items without a key never match anything, not even each other.
				return false;
			}
			else
			{
				return x.ServiceKey.Key.Equals(y.ServiceKey.Key, System.StringComparison.OrdinalIgnoreCase);
			}
		}

		public int GetHashCode(ServiceQueueItem obj)
		{
			// Null and keyless items share hash 0; the ordinal ignore-case hash agrees with the
			// ignore-case comparison in Equals.
			if (obj == null || obj.ServiceKey?.Key == null)
			{
				return 0;
			}

			return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj.ServiceKey.Key);
		}
	}
}
