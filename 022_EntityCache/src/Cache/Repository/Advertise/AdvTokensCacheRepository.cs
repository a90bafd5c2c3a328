/*
 * Serves advertising tokens through a cached repository. The constructor hands the database
 * repository to CacheRepository and builds a Guid-keyed TimingCache from ContextGuid, Mapper and
 * CachingTime. The token queries skip that cache and forward straight to the stored database
 * repository. GetBySimCardAsync is layered on the four-argument GetAllAsync and narrows its result
 * in memory. The constructor and every query method throw ObjectDisposedException once IsDisposed
 * is true.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class AdvTokensCacheRepository : CacheRepository<AdvTokensBusiness>, IAdvTokensRepository
    {
        /// <summary>
        /// Same object passed to the base constructor, kept under its token-specific interface so
        /// the extra queries can be forwarded; Dispose sets it to null.
        /// </summary>
        private IAdvTokensRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<AdvTokensBusiness, AdvTokensBusiness> Mapper =>
            AdvTokensMapper.Instance;

        public AdvTokensCacheRepository(IAdvTokensRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;

            // Mapper is an expression-bodied property returning AdvTokensMapper.Instance, so it
            // can be read here during construction; CachingTime goes unchanged to both the base
            // and this cache.
            TimingCache = new TimingCache<Guid, AdvTokensBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, AdvTokensBusiness> TimingCache { get; set; }

        public async Task<AdvTokensBusiness> GetBySimCardAsync(Int64 simCardNumber, AdvertiseType type, String tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Passes null for status, then re-checks Number and Type and keeps the first match.
            // For simCardNumber 7 and type B, a result listing a type-A token and then a type-B
            // token for number 7 returns the second. No match yields default, which is null for a
            // class.
            return (await GetAllAsync(simCardNumber, type, null, tranName))
                 .FirstOrDefault(q => q.Number == simCardNumber && q.Type == type);
        }

        public Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(Int64 simcardNumber, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Not async, so the disposal check throws at call time instead of inside the returned
            // task, and the database task is returned unawaited.
            return dbRepository.GetAllAsync(simcardNumber, status, tranName);
        }

        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(Int64 simcardNumber, AdvertiseType type, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return await dbRepository.GetAllAsync(simcardNumber, type, status, tranName);
        }
		
        
			public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(AdvertiseType type, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return await dbRepository.GetAllAsync(type, status, tranName);
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                dbRepository = null;

                //make sure any derived resources are disposed of first             
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged with an empty message template, then rethrown with throw; so the caller
                // sees the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
