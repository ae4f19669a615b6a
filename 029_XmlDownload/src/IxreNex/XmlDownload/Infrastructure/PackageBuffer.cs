/*
 * Keeps the current list of package work items as a read-only array that is replaced as a whole
 * rather than edited in place. Update and RemoveByPackageId build a new array and swap the field.
 * Readers take the reference once, so each read works on one consistent list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator.Workers;

namespace IxreNex.XmlDownload.Infrastructure
{
    public class PackageBuffer : IPackageBuffer
    {
        /// <summary>
        /// Volatile so a thread reading after a swap sees the newest list. Starting with an empty
        /// list means Count and GetSnapshot never return null.
        /// </summary>
        private volatile IReadOnlyList<PackageWorkItem> _items = Array.AsReadOnly(new PackageWorkItem[0]);

        public void Update(IEnumerable<PackageWorkItem> items)
        {
            // A null input empties the buffer instead of throwing.
            if (items == null)
            {
                _items = Array.AsReadOnly(new PackageWorkItem[0]);
                return;
            }
            // ToArray copies the items, so later changes to the caller's collection do not reach
            // the buffer.
            _items = Array.AsReadOnly(items.ToArray());
        }

        public IReadOnlyList<PackageWorkItem> GetSnapshot() => _items;

        public Task<string> GetStatisticsAsync()
        {
            var snapshot = _items;
            // Items with a null Rfc share the empty key. For example, two items for "A" and one
            // with null Rfc give "A:2, :1".
            var porRfc = snapshot.GroupBy(i => i.Rfc ?? "").Select(g => $"{g.Key}:{g.Count()}");
            return Task.FromResult($"PackageBuffer: {snapshot.Count} paquetes [{string.Join(", ", porRfc)}]");
        }

        public int Count => _items.Count;

        public void RemoveByPackageId(Guid companyGuid, int packageId)
        {
            var snapshot = _items;
            if (snapshot.Count == 0) return;
            // An item is dropped only when its Package is present and both the Id and the company
            // Guid match; items with a null Package are always kept.
            var filtered = snapshot.Where(item =>
                !(item.Package != null && item.Package.Id == packageId && item.Package.GuidCompany == companyGuid)
            ).ToArray();
            // The field is swapped only when at least one item was removed.
            if (filtered.Length != snapshot.Count)
                _items = Array.AsReadOnly(filtered);
        }
    }
}
