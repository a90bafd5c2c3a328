/*
 * Keeps a thread-safe map from string keys to timestamps, wrapping ConcurrentDictionary calls for
 * adding, overwriting, reading, removing and listing entries.
 */
using System.Collections.Concurrent;

namespace FenviRel.Services
{
    public class LkServerClientCache
    {
        /// <summary>
        /// Public, so callers can also change the map directly without going through these methods.
        /// </summary>
        public ConcurrentDictionary<string, DateTime> CachedClients { get; } = [];

        /// <summary>
        /// Returns false and keeps the existing timestamp if the key is already present, whereas
        /// Update inserts or overwrites.
        /// </summary>
        public bool TryAdd(string key, DateTime timestamp)
        {
            return CachedClients.TryAdd(key, timestamp);
        }

        public void Update(string key, DateTime value)
        {
            CachedClients[key] = value;
        }

        public bool TryGetValue(string key, out DateTime timestamp)
        {
            return CachedClients.TryGetValue(key, out timestamp);
        }

        public bool Remove(string key, out DateTime timestamp)
        {
            return CachedClients.TryRemove(key, out timestamp);
        }

        public KeyValuePair<string, DateTime>[] GetAll()
        {
            // Returns a point-in-time copy, which callers can iterate while other threads change
            // the map.
            return CachedClients.ToArray();
        }
    }
}
