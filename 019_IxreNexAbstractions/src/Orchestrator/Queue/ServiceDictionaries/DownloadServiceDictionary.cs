/*
 * Gives a string-keyed concurrent map of download services members typed by that interface, each
 * one forwarding straight to ConcurrentDictionary.
 */
using System.Collections.Concurrent;


namespace IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries
{
    public class DownloadServiceDictionary : ConcurrentDictionary<string, IDownloadServiceDictionary>
    {
        /// <summary>
        /// Returns false and keeps the existing value when the key is already present.
        /// </summary>
        public new bool TryAdd(string key, IDownloadServiceDictionary value)
        {
            return base.TryAdd(key, value);
        }

        public new bool TryRemove(string key, out IDownloadServiceDictionary value)
        {
            return base.TryRemove(key, out value);
        }

        /// <summary>
        /// Because these use new rather than override, a call through a ConcurrentDictionary
        /// reference reaches the base member directly; both paths behave alike since each only
        /// forwards.
        /// </summary>
        public new IDownloadServiceDictionary this[string key]
        {
            get => base[key];
            set => base[key] = value;
        }
    }



}
