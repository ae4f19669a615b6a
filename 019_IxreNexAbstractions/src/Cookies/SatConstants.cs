/*
 * Holds the fixed set of SAT host addresses that the cookie code shares.
 */
using System;

namespace IxreNex.Abstractions.Cookies
{
    public static class SatConstants
    {
        /// <summary>
        /// Four base addresses, each a host root with no path.
        /// </summary>
        public static readonly Uri[] CookieUris =
        {
            new Uri("https://portalcfdi.facturaelectronica.sat.gob.mx"),
            new Uri("https://cfdiau.sat.gob.mx"),
            new Uri("https://cfdidescargas.cloud.sat.gob.mx"),
            new Uri("https://www.sat.gob.mx")
        };
    }
}
