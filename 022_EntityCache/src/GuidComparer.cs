/*
 * Treats two IHasGuid items as equal when their Guids match; two nulls are equal, and null hashes
 * to 0.
 */
using PacketParser.Entities.Interfaces;
using System.Collections.Generic;

namespace EntityCache
{
    class GuidComparer<T> : IEqualityComparer<T> where T : IHasGuid
    {
        public bool Equals(T x, T y) => x == null ? y == null : y != null && x.Guid == y.Guid;

        public int GetHashCode(T obj) => obj == null ? 0 : obj.Guid.GetHashCode();
    }
}
