/*
 * Caches ShortCutBusiness items in a TimingCache and adds a lookup by form name and shortcut name
 * that goes straight to the store repository. The constructor keeps a typed store reference and
 * builds the TimingCache from the context guid, the mapper singleton and the caching time. Dispose
 * returns early on repeat calls, clears the store reference, then runs the base teardown, logging
 * and rethrowing any failure.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ShortCutCacheRepository : CacheRepository<ShortCutBusiness>, IShortCutRepository, INoGuidRepository<ShortCutBusiness>, IDisposable
    {
        private IShortCutRepository dbRepository;
        protected override PacketParser.Caching.TimingCache<Guid, ShortCutBusiness> TimingCache { get; set; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        public override PacketParser.Mapping.IItemAsyncMapper<ShortCutBusiness, ShortCutBusiness> Mapper => ShortCutMapper.Instance;

        public ShortCutCacheRepository(IShortCutRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, ShortCutBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Neither reads nor fills the TimingCache, so each call reaches the store. The disposed
        /// check runs inside the async body, so the ObjectDisposedException arrives through the
        /// returned task.
        /// </summary>
        public async Task<ShortCutBusiness> GetAsync(string formName, string name,
            CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetAsync(formName, name, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Cleared before the base teardown so the wrapper drops its store reference even
                // if base.Dispose throws.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

    }
}
