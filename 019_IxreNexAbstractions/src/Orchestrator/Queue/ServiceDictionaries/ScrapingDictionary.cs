/*
 * Gives a string-keyed concurrent map of scraping services whose members only forward to
 * ConcurrentDictionary.
 */
using System.Collections.Concurrent;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    public class ScrapingDictionary : ConcurrentDictionary<string, IScrapingDictionary>
    {
        public new bool TryAdd(string key, IScrapingDictionary value)
        {
            return base.TryAdd(key, value);
        }

        /// <summary>
        /// Returns false with value set to default when the key is absent.
        /// </summary>
        public new bool TryRemove(string key, out IScrapingDictionary value)
        {
            return base.TryRemove(key, out value);
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key, and the setter adds the key or
        /// replaces its value.
        /// </summary>
        public new IScrapingDictionary this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }
    }

   
}
