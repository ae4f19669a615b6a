/*
 * Gives a string-keyed concurrent map of SAT web-service download services whose members only
 * forward to ConcurrentDictionary.
 */
using System.Collections.Concurrent;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    public class WsSatDictionary : ConcurrentDictionary<string, IWsSatDownloadService>
    {
        public new bool TryAdd(string key, IWsSatDownloadService value)
        {
            return base.TryAdd(key, value);
        }

        /// <summary>
        /// Returns false with value set to default when the key is absent.
        /// </summary>
        public new bool TryRemove(string key, out IWsSatDownloadService value)
        {
            return base.TryRemove(key, out value);
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key, and the setter adds the key or
        /// replaces its value.
        /// </summary>
        public new IWsSatDownloadService this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }
    }

   
}
