/*
 * Caches TafsilSelectedBusiness items in a Guid-keyed TimingCache built from ContextGuid, the
 * TafsilSelectedMapper instance and the caching time. The title and description search loads items
 * through the base's GetAllAsync and filters them in memory, so it needs no typed repository
 * field. Dispose disposes the base, logging and rethrowing errors.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting { 
    public class TafsilSelectedListCacheRepository : CacheRepository<TafsilSelectedBusiness>,
        ITafsilSelectedListRepository
    {


        public override IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelectedBusiness> Mapper => TafsilSelectedMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;



        public TafsilSelectedListCacheRepository(IRepository<TafsilSelectedBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime: CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, TafsilSelectedBusiness>(ContextGuid, Mapper, CachingTime);

        }

        protected override TimingCache<Guid, TafsilSelectedBusiness> TimingCache { get; set; }

        public async Task<List<TafsilSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // An empty or null title or description matches every item; otherwise each must
                // appear as a substring, compared ordinally and case-sensitively: title "ab" keeps
                // "xaby" but not "XAB". A null result from the base yields null.
                return (await GetAllAsync(token, tranName))?.Where(e => (string.IsNullOrEmpty(title) || e.Title.Contains(title))
                && (string.IsNullOrEmpty(description) || e.Description.Contains(description)))?.ToList();
            }
            catch (Exception ex)
            {
                // The ObjectDisposedException above is also logged here before being rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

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
