/*
 * Keeps, in memory, a set of Guids per type name: adding records a Guid, deleting removes it and
 * reports whether it was present, and listing returns a copy of the type's Guids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Cache.Repository
{
    /// <summary>
    /// In-memory store of referenced deleted rows: one set of Guids per entity type name.
    /// </summary>
    public class ReferencedDeletedCacheRepository : IReferencedDeletedRepository
    {
        /// <summary>
        /// The inner dictionary serves as a concurrent set; its byte values are never read.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, byte>> _hashes =
            new ConcurrentDictionary<string, ConcurrentDictionary<Guid, byte>>();

        public Task HashSetAsync(string typeName, Guid guid, CancellationToken token = default)
        {
            // GetOrAdd creates the type's set on first use; adding a Guid twice still leaves one
            // entry.
            _hashes.GetOrAdd(typeName, _ => new ConcurrentDictionary<Guid, byte>())[guid] = 0;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gives false for an unknown type or a missing Guid. An emptied set stays registered, so
        /// listing it then returns an empty list, not null.
        /// </summary>
        public Task<bool> HashDeleteAsync(string typeName, Guid guid, CancellationToken token = default)
            => Task.FromResult(_hashes.TryGetValue(typeName, out var set) && set.TryRemove(guid, out _));

        /// <summary>Null when nothing was recorded for the type.</summary>
        public Task<List<Guid>> HashGetAllKeysAsync(string typeName, CancellationToken token = default)
            => Task.FromResult(_hashes.TryGetValue(typeName, out var set) ? set.Keys.ToList() : null);
    }
}
