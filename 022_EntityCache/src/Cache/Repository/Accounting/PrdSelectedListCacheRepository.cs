/*
 * Caches PrdSelectedBusiness items with a Guid-keyed TimingCache built from ContextGuid, the
 * PrdSelectedMapper instance and the caching time. GetAllAsync by title and description is sent to
 * the database repository after the IsDisposed guard, leaving the cache untouched. Dispose
 * disposes only the base; the repository reference in _dbRepositiry is kept.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class PrdSelectedListCacheRepository : CacheRepository<PrdSelectedBusiness>, IPrdSelectedListRepository
    {
        IPrdSelectedListRepository _dbRepositiry;

        public override PacketParser.Mapping.IItemAsyncMapper<PrdSelectedBusiness, PrdSelectedBusiness> Mapper => PrdSelectedMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;
        /// <summary>
        /// The repository is stored and the cache built without a disposed check.
        /// </summary>
        public PrdSelectedListCacheRepository(IPrdSelectedListRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime: CachingTime, true)
        {
            this._dbRepositiry = dbRepository;
            TimingCache = new TimingCache<Guid, PrdSelectedBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, PrdSelectedBusiness> TimingCache { get; set; }

        /// <summary>
        /// Matching on title and description, including empty or null values, is done by the
        /// database repository.
        /// </summary>
        public async Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await _dbRepositiry.GetAllAsync(title, description, token, tranName);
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
