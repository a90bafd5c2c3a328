/*
 * Caches full-text word items keyed by an int through a base repository for items without Guid
 * keys. Beside that cache it creates a second timing cache keyed by string. Both caches share the
 * mapper and caching time and take the context Guid, which is null when Context is null.
 * GetOrSaveAsync sends the whole word list to the stored repository and bypasses both caches.
 * Disposal keeps its own IsDisposed flag and sets it before the repository is disposed and
 * released, so a second call returns at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PacketParser.Mapping;
using System.Threading.Tasks;
using PacketParser.Caching;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Indexes;
using Serilog;
using System.Threading;
using PacketParser.BusinessLayer;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using EntityCache.Business.Indexes;

namespace EntityCache.Cache.Repository.Indexes
{
    public class FullTextWordCacheRepository : CacheRepositoryNoGuiId<FullTextWordBusiness, int>, IFullTextWordRepository
    {
        #region Variables
        #endregion

        #region Properties
        protected IFullTextWordRepository DbRepository { get; set; }
        /// <summary>
        /// This flag starts false and is set only in Dispose(bool).
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override bool HasStatus => true;

        public override bool HasModified => true;
        public override IItemAsyncMapper<FullTextWordBusiness, FullTextWordBusiness> Mapper => FullTextWordMapper.Instance;
        protected override TimingCache<int, FullTextWordBusiness> TimingCache { get; set; }
        /// <summary>
        /// Uses the same mapper and caching time as the int-keyed cache, but is keyed by string.
        /// </summary>
        protected TimingCache<string, FullTextWordBusiness> WordsTimingCache { get; set; }
        #endregion

        #region Ctor

        public FullTextWordCacheRepository(IFullTextWordRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            // The monitor is disposed when the constructor exits, whether or not it throws.
            using var monitor = new JaegerMonitor();
            try
            {
                DbRepository = dbRepository;
                // Context?.Guid passes null to both caches when Context is null, instead of
                // throwing here.
                TimingCache = new TimingCache<int, FullTextWordBusiness>(Context?.Guid, Mapper, cachingTime);
                WordsTimingCache = new TimingCache<string, FullTextWordBusiness>(Context?.Guid, Mapper, cachingTime);
                // CachingTime is assigned here as well as being passed to the base constructor.
                this.CachingTime = cachingTime;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region methods

        #endregion

        public Task<Dictionary<string, int>> GetOrSaveAsync(List<string> words, CancellationToken token, string tranName)
        {
            // The dictionary comes straight from the repository; no entry is read from or added to
            // either timing cache here, and no disposed check runs first.
            return DbRepository.GetOrSaveAsync(words, token, tranName);
        }
        #region dispose
        public override void Dispose()
        {
            // The parameterless Dispose routes into Dispose(bool) with true.
            Dispose(true);
        }
        public override void Dispose(bool isDisposing)
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before any cleanup, so a repeated call returns early even if
                // cleanup later throws.
                IsDisposed = true;

                DbRepository?.Dispose();
                DbRepository = null;
                // The base is always called with true, whatever isDisposing was passed in.
                base.Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion    
    }
}
