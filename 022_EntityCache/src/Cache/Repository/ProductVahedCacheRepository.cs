/*
 * Caches product units looked up by name. CacheName maps each name to a guid, and TimingCache maps
 * that guid to the unit. GetAsync checks both maps; on any miss it drops the name entry, reads the
 * database and refills both maps. ResetCache empties only TimingCache, so stale names then miss in
 * the second map and are reloaded.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping;

using PacketParser.Entities;

using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ProductVahedCacheRepository : SyncCacheRepository<PrdVahedBusiness>, IProductVahedRepository
    {
        /// <summary>
        /// Holds the constructor's repository cast to IProductVahedRepository, and the cast throws
        /// if the repository is of another type. Dispose sets this field to null.
        /// </summary>
        private IProductVahedRepository DbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Name-to-guid index for GetAsync; keys are matched exactly as passed, so names that
        /// differ only in case get separate entries.
        /// </summary>
        ConcurrentDictionary<string, Guid> CacheName = new ConcurrentDictionary<string, Guid>();
        protected override PacketParser.Caching.TimingCache<Guid, PrdVahedBusiness> TimingCache { get; set; }


        public ProductVahedCacheRepository(Core.Repository.ISyncRepository<PrdVahedBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            DbRepository = (IProductVahedRepository)dbRepository;
            // The TimingCache is built with the context guid, which may be null, the
            // PrdVahedMapper and CachingTime.
            TimingCache = new PacketParser.Caching.TimingCache<Guid, PrdVahedBusiness>(Context?.Guid, Mapper, CachingTime);
            return;
        }


        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                CacheName = null;
                DbRepository = null;
                base.Dispose();
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return;
            }
        }

        public override PacketParser.Mapping.IItemAsyncMapper<PrdVahedBusiness, PrdVahedBusiness> Mapper => Mapping.BusinessMappers.PrdVahedMapper.Instance;

        public async Task<PrdVahedBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            int line = 0;
            try
            {
                line = 1;
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                line = 2;
                PrdVahedBusiness prdVahed = null;
                line = 3;
                // A name counts as found only if its guid still has a non-null value in
                // TimingCache; a miss in either map leads to the database path.
                bool HasName = CacheName.TryGetValue(name, out Guid Guid);
                line = 4;
                if (HasName)
                 {
                    HasName = TimingCache.TryGetValue(Guid, out prdVahed);
                }
                line = 5;
                if (HasName && prdVahed != null)
                {
                    line = 6;
                    return prdVahed;
                }
                line = 7;
                 // The name is removed first because TryAdd below does not replace an existing
                 // key.
                 CacheName.TryRemove(name, out Guid value);

                line = 8;
                prdVahed = await DbRepository.GetAsync(name, token, tranName);
                line = 9;
                if (prdVahed != null)
                {
                    line = 10;
                    // The time update is called with an empty tranName.
                    await TimingCache.UpdateTimeAsync(prdVahed.Guid, prdVahed, "");
                    line = 11;
                    CacheName.TryAdd(name, prdVahed.Guid);
                    line = 12;
                }
                line = 13;
                return prdVahed;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                throw;
            }
        }

        public void ResetCache()
        {
            TimingCache?.ClearAll();
        }
    }
}
