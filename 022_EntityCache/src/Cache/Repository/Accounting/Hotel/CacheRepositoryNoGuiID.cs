/*
 * Declares an empty generic class with one type parameter and a constructor that does nothing.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser.Caching;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class CacheRepositoryNoGuiId<T>
    {
        public CacheRepositoryNoGuiId()
        {

        }
    }
}
