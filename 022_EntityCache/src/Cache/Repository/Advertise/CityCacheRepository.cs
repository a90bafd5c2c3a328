/*
 * Caches city entities through the generic CacheRepository base, with a Guid-keyed TimingCache
 * driven by the CityMapper singleton. The city-specific queries and the bulk update do not use
 * that cache. They delegate to the inner repository after checking IsDisposed. Dispose clears the
 * inner reference and then defers to the base.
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
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class CityCacheRepository : CacheRepository<CityBusiness>, ICityRepository, IDisposable
    {
        /// <summary>
        /// The inner city repository. It is set in the constructor and nulled by Dispose.
        /// </summary>
        private ICityRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public CityCacheRepository(ICityRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            // Built after the base constructor has run. Mapper returns a static instance, so it
            // can be read here.
            TimingCache = new TimingCache<Guid, CityBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, CityBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<CityBusiness, CityBusiness> Mapper
        {
            get
            {
                return CityMapper.Instance;
            }
        }

        /// <summary>
        /// The search text, state Guid, token and optional status all go to the inner repository. A
        /// null status is passed on as is.
        /// </summary>
        public Task<IEnumerable<CityBusiness>> GetAllAsync(string search, Guid StateGuid, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAsync(search, StateGuid, token, status, tranName);
        }

        public Task<CityBusiness> GetAsync(string Name, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAsync(Name, tranName);
        }

        /// <summary>
        /// The call is awaited rather than returned directly, so the task this method returns
        /// finishes only after the inner update does, and any failure surfaces through it.
        /// </summary>
        public async Task UpdateAllCityChecked(AdvertiseType type, short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            await _dbRepository.UpdateAllCityChecked(type, tryCount, tranName);
        }

        public Task<IEnumerable<CityBusiness>> GetAllAsync(Guid stateGuid, bool? status, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAsync(stateGuid, status, tranName);
        }

        /// <summary>
        /// The name and guid pair is passed on, and the inner repository decides the result.
        /// </summary>
        public Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.CheckNameAsync(name, guid, tranName);
        }

        /// <summary>
        /// Does nothing if already disposed. Otherwise it releases the inner repository and runs
        /// the base disposal, logging and rethrowing any error.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }
    }
}
