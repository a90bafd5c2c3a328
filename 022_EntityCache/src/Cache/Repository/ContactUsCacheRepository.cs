/*
 * Serves contact-us records through a synchronising timing cache keyed by Guid. The cache sits in
 * front of a database repository of the same interface. GetAllAsync first makes sure the cache is
 * loaded, then takes the base class's status-filtered list and keeps only the entries of one
 * contact type. The mapper is a shared instance, and disposal is passed straight to the base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ContactUsCacheRepository : SyncCacheRepository<ContactUsBusiness>, IContactUsRepository
    {
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        public ContactUsCacheRepository(IContactUsRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, ContactUsBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, ContactUsBusiness> TimingCache { get; set; }





        /// <summary>
        /// Throws ObjectDisposedException before doing any work. The filtering happens in memory
        /// after the base query. For example, if the status filter yields entries typed A, B and A
        /// and type is A, a new list with the two A entries is returned.
        /// </summary>
        public async Task<IEnumerable<ContactUsBusiness>> GetAllAsync(TypeContact type, bool? status, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The monitor is disposed when the block ends, whether the call returns or throws.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {

                    // Loads the cache before the query so that the base GetAllAsync reads from a
                    // filled cache.
                    await LoadCacheAsync(token, tranName);
                    return (await GetAllAsync(status, token, tranName)).Where(x => x.Type == type)?.ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public override IItemAsyncMapper<ContactUsBusiness, ContactUsBusiness> Mapper
        {
            get
            {
                return ContactUsMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Unlike the sibling repositories, there is no IsDisposed check here, so a
                // repeated call goes to base.Dispose.
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
