/*
 * Serves states through a cached repository. The constructor passes the database repository to
 * CacheRepository and builds a Guid-keyed TimingCache, and the search query is forwarded directly
 * to the database repository. The constructor and the query throw ObjectDisposedException once
 * IsDisposed is true. Dispose clears the reference and then calls base.Dispose.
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
    public class StateCacheRepository : CacheRepository<StateBusiness>, IStateRepository
    {

        /// <summary>
        /// Same object the base receives, kept under IStateRepository for the search overload.
        /// </summary>
        private IStateRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;
        public StateCacheRepository(
            IStateRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, StateBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, StateBusiness> TimingCache { get; set; }

        public Task<List<StateBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // No caching here: each call that passes the guard reaches the database repository,
            // with the token passed on as given.
            return _dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public override IItemAsyncMapper<StateBusiness, StateBusiness> Mapper =>
            StateMapper.Instance;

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
                // The catch exists only to log; throw; rethrows the original exception unchanged.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
