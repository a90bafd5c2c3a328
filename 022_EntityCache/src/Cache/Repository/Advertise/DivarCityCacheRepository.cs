/*
 * Wraps the DivarCity database repository in a cache repository with a Guid-keyed TimingCache, and
 * forwards its search query to the database without touching that cache. Dispose only delegates to
 * base.Dispose and leaves _dbRepository as it is.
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
    public class DivarCityCacheRepository : CacheRepository<DivarCityBusiness>, IDivarCityRepository
    {

        /// <summary>
        /// Held under IDivarCityRepository for the search overload; it is the same object the base
        /// constructor receives.
        /// </summary>
        private IDivarCityRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public DivarCityCacheRepository(
            IDivarCityRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            // Mapper is declared further down but is an expression-bodied property returning
            // DivarCityMapper.Instance, so reading it here during construction works regardless of
            // declaration order.
            TimingCache = new TimingCache<Guid, DivarCityBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, DivarCityBusiness> TimingCache { get; set; }

        public Task<List<DivarCityBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Returned without awaiting, so a disposed repository throws at call time, while
            // database failures surface through the task.
            return _dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public override IItemAsyncMapper<DivarCityBusiness, DivarCityBusiness> Mapper =>
            DivarCityMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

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
