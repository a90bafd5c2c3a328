/*
 * Wraps the SheypoorCity database repository in a cache repository with a Guid-keyed TimingCache,
 * and forwards its search query straight to the database without touching that cache. Dispose
 * clears the stored reference, then calls base.Dispose, logging and rethrowing anything that
 * fails.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class SheypoorCityCacheRepository : CacheRepository<SheypoorCityBusiness>, ISheypoorCityRepository
    {

        /// <summary>
        /// Held under ISheypoorCityRepository for the search overload; set to null in Dispose.
        /// </summary>
        private ISheypoorCityRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public SheypoorCityCacheRepository(
            ISheypoorCityRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            // Mapper is a property returning SheypoorCityMapper.Instance, so it is available here
            // although it is declared later; CachingTime is the same value the base received.
            TimingCache = new TimingCache<Guid, SheypoorCityBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, SheypoorCityBusiness> TimingCache { get; set; }

        public Task<List<SheypoorCityBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // search, token and status go through unchanged; the task is returned without
            // awaiting, so only the disposal check can throw synchronously.
            return _dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public override IItemAsyncMapper<SheypoorCityBusiness, SheypoorCityBusiness> Mapper =>
            SheypoorCityMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                _dbRepository = null;

                //make sure any derived resources are disposed of first             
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
