/*
 * Provides regions through a cached repository. The constructor gives the database repository to
 * CacheRepository and builds a Guid-keyed TimingCache. The city-and-type lookup and the removal by
 * type both forward directly to the database repository. Removal returns the database repository's
 * ReturnedSaveFuncInfo unchanged, and nothing in this class clears TimingCache entries for the
 * removed type.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class RegionCacheRepository : CacheRepository<RegionBusiness>, IRegionRepository
    {
        /// <summary>
        /// Same object the base receives; Dispose sets it to null before calling base.Dispose.
        /// </summary>
        private IRegionRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public RegionCacheRepository(IRegionRepository dbRepository,
           int CachingTime)
           : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, RegionBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, RegionBusiness> TimingCache { get; set; }

        public Task<IEnumerable<RegionBusiness>> GetAllAsync(Guid cityGuid, AdvertiseType type, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Not async, so the disposal check throws immediately and the database task is
            // returned as is.
            return dbRepository.GetAllAsync(cityGuid, type, status, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(AdvertiseType type, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // tryCount is forwarded without checks or use here; because this method is awaited, a
            // disposal exception arrives inside the returned task rather than at call time.
            return await dbRepository.RemoveByTypeAsync(type, tryCount, tranName);
        }

        public override IItemAsyncMapper<RegionBusiness, RegionBusiness> Mapper =>
            RegionMapper.Instance;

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
                // Rethrowing with throw; keeps the original stack trace after Serilog records it.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
