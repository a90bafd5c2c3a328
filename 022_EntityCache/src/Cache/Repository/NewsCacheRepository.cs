/*
 * Puts a time-limited cache in front of a news repository. Type lookups read the cached list
 * first. On a miss they fall back to the wrapped database repository and write each returned row
 * into the TimingCache, keyed by its Guid, so later calls can find it there. Category lookups
 * always go to the database after the category string is normalized with FixString. Each public
 * query throws ObjectDisposedException once the instance is disposed.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class NewsCacheRepository : CacheRepository<NewsBusiness>, INewsRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public NewsCacheRepository(IRepository<NewsBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, NewsBusiness>(ContextGuid, Mapper, CachingTime);
        }


        protected override TimingCache<Guid, NewsBusiness> TimingCache { get; set; }
        public Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            // A null category is sent as an empty string, because FixString is applied only to
            // non-null values. The database result is returned without touching the cache.
            return (DbRepository as INewsRepository).GetAllByTypeCategoryAsync(type, category is not null ? category.FixString() : "", status, token, tranName);
        }

        public async Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // The monitor is disposed when the method exits, so it spans both the cached read and
            // any database fallback.
            using var monitor = new JaegerMonitor(nameof(GetAllByTypeAsync));
            try
            {
                // The status argument is applied to the cached lookup as well as to the database
                // fallback.
                var localList = (await GetAllAsync(token, tranName)).Where(x => x.Type == type && (status is null || x.Status == status)).ToList();
                // A single cached match is enough to skip the database, so the caller gets only
                // what the cache holds at that moment, even if the database has more rows of that
                // type.
                if (localList.Any()) return localList;
                // The database is queried only when the cache holds no matching item; its rows
                // are then cached individually.
                var res = await (DbRepository as INewsRepository).GetAllByTypeAsync(type, status, token, tranName);
                // A null database result is handed back to the caller unchanged, and nothing is
                // cached.
                if (res is not null)
                {
                    foreach (var g in res)
                    {
                        await TimingCache.UpdateTimeAsync(g.Guid, g, tranName);
                    }
                }
                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            // Uses the same null-to-empty normalization as GetAllByTypeCategoryAsync, and also
            // bypasses the cache.
            return (DbRepository as INewsRepository).GetByCategoryAsync(category is not null ? category.FixString() : "", status, token, tranName);
        }

        public override IItemAsyncMapper<NewsBusiness, NewsBusiness> Mapper => EntityCache.Mapping.BusinessMappers.NewsMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // Repeated calls return before the base cleanup. Failures in it are logged and
                // then rethrown.
                if (IsDisposed) return;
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
