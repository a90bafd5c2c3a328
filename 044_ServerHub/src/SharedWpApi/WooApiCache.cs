/*
 * Keeps WooCommerce objects in one process-wide in-memory cache keyed by department, entity kind
 * and id. Each entry lives one hour from its last Set. Expired entries are removed only when read.
 */
using System;
using System.Collections.Concurrent;

namespace SharedWpApi
{
    public static class WooApiCache
    {

        private const int TtlSeconds = 3600;

        private static readonly ConcurrentDictionary<string, Entry> _cache =
            new ConcurrentDictionary<string, Entry>();

        private sealed class Entry
        {
            public object Value { get; set; }
            public DateTime ExpiresUtc { get; set; }
        }

        private static string BuildKey(short depId, WooCacheEntity entity, long id)
        {
            // For depId 5, an entity whose enum value is 2 and id 1001, the key is "5:2:1001".
            return $"{depId}:{(int)entity}:{id}";
        }

        public static bool TryGet<T>(short depId, WooCacheEntity entity, long id, out T value)
            where T : class
        {
            value = null;

            var key = BuildKey(depId, entity, id);

            if (!_cache.TryGetValue(key, out var entry))
                return false;

            // An expired entry is removed on this read, so it stays in memory until someone asks
            // for it.
            if (DateTime.UtcNow >= entry.ExpiresUtc)
            {
                _cache.TryRemove(key, out _);
                return false;
            }

            // A stored object of another type yields false but stays cached.
            value = entry.Value as T;
            return value != null;
        }

        public static void Set<T>(short depId, WooCacheEntity entity, long id, T value)
            where T : class
        {
            // Null values are never stored, which keeps TryGet's non-null result meaning a hit.
            if (value == null)
                return;

            var key = BuildKey(depId, entity, id);

            var entry = new Entry
            {
                Value = value,
                ExpiresUtc = DateTime.UtcNow.AddSeconds(TtlSeconds)
            };

            // Overwrites any existing entry and restarts its hour.
            _cache[key] = entry;
        }

        public static void Remove(short depId, WooCacheEntity entity, long id)
        {
            var key = BuildKey(depId, entity, id);
            _cache.TryRemove(key, out _);
        }
    }
}
