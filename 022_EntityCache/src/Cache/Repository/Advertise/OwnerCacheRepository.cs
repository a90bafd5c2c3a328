/*
 * Provides owner entities through the generic CacheRepository base, with a TimingCache built from
 * the OwnerMapper singleton and the given caching time. Searches, delete counts and name checks
 * skip the cache. After an IsDisposed guard, each forwards to the inner repository. Dispose
 * releases that repository and then calls the base disposal.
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
    public class OwnerCacheRepository : CacheRepository<OwnerBusiness>, IOwnerRepository, IDisposable
    {
        /// <summary>
        /// The inner owner repository. It is assigned in the constructor and set to null in
        /// Dispose.
        /// </summary>
        private IOwnerRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public OwnerCacheRepository(IOwnerRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            this.dbRepository = dbRepository;
            // Created once the base constructor is done. It is keyed by Guid and uses the same
            // mapper the Mapper property exposes.
            TimingCache = new TimingCache<Guid, OwnerBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, OwnerBusiness> TimingCache { get; set; }

        public Task<IEnumerable<OwnerBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllAsync(search, token, status, tranName);
        }

        /// <summary>
        /// Returns the inner repository's count. This class neither computes nor caches it.
        /// </summary>
        public Task<int> DeleteCountAsync(string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.DeleteCountAsync(tranName);
        }

        public Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.CheckNameAsync(name, guid, tranName);
        }

        /// <summary>
        /// Returns the OwnerMapper singleton, so the value is the same no matter when it is read,
        /// including during construction.
        /// </summary>
        public override IItemAsyncMapper<OwnerBusiness, OwnerBusiness> Mapper
        {
            get
            {
                return OwnerMapper.Instance;
            }
        }

        /// <summary>
        /// A repeated call is a no-op. Errors during cleanup are logged and then rethrown to the
        /// caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                this.dbRepository = null;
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
