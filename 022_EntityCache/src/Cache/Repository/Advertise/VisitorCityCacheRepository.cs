/*
 * Gives access to VisitorCityBusiness items through a cached repository. The constructor passes
 * the database repository to CacheRepository and builds a Guid-keyed TimingCache. The lookup by
 * visitor Guid, the lookup by city Guid and the removal by visitor Guid all forward straight to
 * the database repository, and none of them uses TimingCache. Each method and the constructor
 * throw ObjectDisposedException once IsDisposed is true, and Dispose clears the reference before
 * calling base.Dispose.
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
    public class VisitorCityCacheRepository : CacheRepository<VisitorCityBusiness>, IVisitorCityRepository
    {
        /// <summary>
        /// Same object the base constructor receives, held under IVisitorCityRepository for the
        /// visitor and city queries.
        /// </summary>
        private IVisitorCityRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;
        public VisitorCityCacheRepository(IVisitorCityRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, VisitorCityBusiness>(ContextGuid,
                 Mapper, CachingTime);
        }

        protected override TimingCache<Guid, VisitorCityBusiness> TimingCache { get; set; }

        public Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(Guid visitorGuid, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Not async, so the disposal check throws synchronously and the database task is
            // returned unawaited.
            return _dbRepository.GetAllAsync(visitorGuid, traName);
        }
        public Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Returns the database repository's ReturnedSaveFuncInfo unchanged; tryCount is not
            // used here, and this class removes no TimingCache entries.
            return _dbRepository.RemoveByVisitorGuidAsync(visitorGuid, tryCount, tranName);
        }

        public Task<IEnumerable<VisitorCityBusiness>> GetAllCityAsync(Guid cityGuid, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Same shape as GetAllAsync but keyed by city Guid instead of visitor Guid.
            return _dbRepository.GetAllCityAsync(cityGuid, traName);
        }

        public override IItemAsyncMapper<VisitorCityBusiness, VisitorCityBusiness> Mapper =>
         VisitorCityMapper.Instance;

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
                // throw; keeps the original exception and stack trace after logging.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
