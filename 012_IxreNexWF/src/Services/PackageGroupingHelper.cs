/*
 * Groups download packages into a lookup keyed by download GUID, where each value lists that
 * request's packages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.WF.Services
{
    public static class PackageGroupingHelper
    {
        public static Dictionary<Guid, List<DownloadReqPackage>> GroupByDownloadGuid(List<DownloadReqPackage>? allPackages)
        {
            // Null or empty input yields an empty dictionary rather than null.
            return allPackages is not { Count: > 0 }
                ? []
                : allPackages
                    .GroupBy(p => p.DownloadGuid)
                    .ToDictionary(g => g.Key, g => g.ToList());
        }


    }
}
