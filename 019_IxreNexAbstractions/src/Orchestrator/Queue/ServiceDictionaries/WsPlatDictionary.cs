/*
 * Gives a string-keyed concurrent map of platform web-service download services whose members only
 * forward to ConcurrentDictionary.
 */
using System.Collections.Concurrent;

namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    public class WsPlatDictionary : ConcurrentDictionary<string, IWsPlatDownloadService>
    {
        /// <summary>
        /// Returns false and leaves the stored service unchanged when the key already exists.
        /// </summary>
        public new bool TryAdd(string key, IWsPlatDownloadService value)
        {
            return base.TryAdd(key, value);
        }

        public new bool TryRemove(string key, out IWsPlatDownloadService value)
        {
            return base.TryRemove(key, out value);
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a missing key, and the setter adds the key or
        /// overwrites its value.
        /// </summary>
        public new IWsPlatDownloadService this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }
    }


}
