/*
 * Fronts a product group repository with a time-limited cache and keeps a typed reference to that
 * repository. Name and code lookups search the cached list first. On a miss they ask the database
 * and store each found group in the TimingCache under its Guid. Code generation and text search go
 * straight to the database. Image checks and child listing work only on the cached list. The
 * status-filtered GetAllAsync override runs LoadCacheAsync before reading the TimingCache, and
 * GetChildrenAsync builds on it with status true. ResetCache empties the TimingCache.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class PrdGroupCacheRepository : SyncCacheRepository<PrdGroupBusiness>, IProductGroupRepository
    {
        /// <summary>
        /// Kept alongside the base class's repository so the IProductGroupRepository methods can be
        /// called without casting.
        /// </summary>
        private IProductGroupRepository _dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public override IItemAsyncMapper<PrdGroupBusiness, PrdGroupBusiness> Mapper => PrdGroupMapper.Instance;

        protected override TimingCache<Guid, PrdGroupBusiness> TimingCache { get; set; }
        public PrdGroupCacheRepository(IProductGroupRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            // Mapper is a property returning a singleton, so it is available here when the
            // TimingCache is built.
            TimingCache = new TimingCache<Guid, PrdGroupBusiness>(ContextGuid, Mapper, CachingTime); ;
        }

        public async Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(GetListByGrpNameAsync));
            try
            {
                if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

                // This is a substring test on Name, so a name of "a" matches every cached group
                // whose name contains that letter. The database is asked only when no cached group
                // matches.
                var localList = (await GetAllAsync(token, tranName)).Where(x => x.Name.Contains(name)).ToList();
                if (localList.Any()) return localList;
                var res = await _dbRepository.GetListByGrpNameAsync(name, token, tranName);
                if (res is not null)
                {
                    foreach (var g in res)
                    {
                        await TimingCache.UpdateTimeAsync(g.Guid, g, tranName);
                    }
                }
                return res;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }

            // This is reached only after a non-abort exception has been logged. This lookup gives
            // the caller null instead of rethrowing.
            return null;
        }

        public async Task<PrdGroupBusiness> GetAsync(long fullCode, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor(nameof(GetAsync));
            // Progress marker written into the error log. A failure while querying the database
            // leaves it at 2, so the entry reads #Line_2. A failure inside the cached read leaves
            // it at 0.
            int line = 0;
            try
            {

                PrdGroupBusiness localItem = (await GetAllAsync(token, tranName)).FirstOrDefault(x => x.FullCode == fullCode);
                line = 1;
                if (localItem is not null)
                {
                    return localItem;
                }
                line = 2;
                PrdGroupBusiness res = await _dbRepository.GetAsync(fullCode, token, tranName);
                line = 3;
                if (res is not null)
                {
                    await TimingCache.UpdateTimeAsync(res.Guid, res, tranName);
                }
                line = 4;
                return res;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");

                throw;
            }
        }

        public async Task<PrdGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor(nameof(GetAsync));
            try
            {
                // This is an exact, case-sensitive name comparison, unlike the substring match in
                // GetListByGrpNameAsync.
                PrdGroupBusiness localItem = (await GetAllAsync(token, tranName)).FirstOrDefault(x => x.Name == name);
                if (localItem is not null)
                {
                    return localItem;
                }
                PrdGroupBusiness res = await _dbRepository.GetAsync(name, token, tranName);
                if (res is not null)
                {
                    await TimingCache.UpdateTimeAsync(res.Guid, res, tranName);
                }
                return res;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                throw;
            }
        }

        /// <summary>
        /// Code allocation always comes from the database. The cache is neither consulted nor
        /// updated.
        /// </summary>
        public Task<long> GetNextCodeAsync(Guid parent, CancellationToken token, string tranName) => _dbRepository.GetNextCodeAsync(parent, token, tranName);

        public Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            try
            {
                if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

                // The search overload bypasses the cache. Only errors thrown before the task is
                // returned are logged here, because the task is passed back without being awaited.
                return _dbRepository.GetAllAsync(search, token, status, tranName);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public override async Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor(nameof(GetAllAsync), $"CacheRepository.GetAll_{typeof(PrdGroupBusiness)}");
            try
            {
                // LoadCacheAsync runs before the TimingCache is read. A null status returns every
                // cached group.
                await LoadCacheAsync(token, tranName);


                IEnumerable<PrdGroupBusiness> res = TimingCache.GetAll();
                if (status is not null)
                    res = res.Where(w => w.Status == status);
                return res is not null ? res : null;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown so callers see the original error.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor(nameof(HasImageAsync));
            // Errors are recorded in ret through AddReturnedValue instead of being thrown, so
            // callers must inspect the returned info.
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();

            try
            {
                var lst = await GetAllAsync(token, tranName);
                // True when any cached group's Pic equals fileName exactly. A null list gives
                // false.
                ret.value = lst is not null && lst.Any(w => w.Pic == fileName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<IEnumerable<PrdGroupBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(GetChildrenAsync));
            try
            {
                // An empty parent Guid yields null rather than an empty sequence, so callers must
                // handle null.
                if (parentGuid == Guid.Empty)
                {
                    return null;
                }

                // Only active groups are considered children; the null-conditional covers
                // GetAllAsync returning null.
                var res = (await GetAllAsync(status: true, token, tranName))?.Where(w => w.ParentGuid == parentGuid);

                return res is not null ? res : null;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        public override void Dispose() 
        {
            try
            {
                // Repeated calls return before the base cleanup. Exceptions from that cleanup are
                // logged and not rethrown.
                if (IsDisposed) return;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void ResetCache(CancellationToken token, string tranName)
        {
            // Only the cached items are dropped. The token and tranName arguments are not used,
            // and a null TimingCache is skipped.
            TimingCache?.ClearAll();
        }
    }
}
