/*
 * Declares an empty generic class whose constructor does nothing.
 */
using EntityCache.Core.Repository.Scale;
using PacketParser.Caching;

namespace EntityCache.Cache.Repository.Scale
{
    public class CacheEntityRepository<T>
    {
        public CacheEntityRepository()
        {

        }
    }
}
