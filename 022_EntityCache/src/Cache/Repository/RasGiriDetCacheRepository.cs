/*
 * Serves IRasGiriDetRepository through CacheRepository with a Guid-keyed TimingCache built from
 * the static RasGiriDetMapper. The operations tied to a master guid go to the wrapped repository:
 * saving a list, reading every row for a master, and removing every row for a master. Each of them
 * first refuses to run after disposal and then returns the inner task unawaited. Dispose clears
 * the inner reference before disposing the base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class RasGiriDetCacheRepository : CacheRepository<RasGiriDetBusiness>, IRasGiriDetRepository
    {
        /// <summary>
        /// Capital-D field holding the same repository that is passed to the base; it is nulled in
        /// Dispose.
        /// </summary>
        private IRasGiriDetRepository DbRepository;

        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public RasGiriDetCacheRepository(IRasGiriDetRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            DbRepository = dbRepository;
            // The mapper is a static singleton, so it can be read before construction completes.
            TimingCache = new TimingCache<Guid, RasGiriDetBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, RasGiriDetBusiness> TimingCache { get; set; }
     
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(List<RasGiriDetBusiness> lst,short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The list is passed as is, so an empty or duplicate-holding list goes through
            // unchanged and the result is whatever ReturnedSaveFuncInfo the inner repository
            // returns.
            return DbRepository.SaveRangeAsync(lst,tryCount, token, tranName);
        }
        public Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Reads rows by masterGuid from the wrapped repository; this method neither reads nor
            // fills TimingCache.
            return DbRepository.GetAllByMasterGuidAsync(masterGuid, token, tranName);
        }

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Removal by masterGuid is delegated with tryCount unchanged; entries already in
            // TimingCache are not touched by this method.
            return DbRepository.RemoveAllByMasterGuidAsync(masterGuid, tryCount, token, tranName);
        }
       
        public override IItemAsyncMapper<RasGiriDetBusiness, RasGiriDetBusiness> Mapper => RasGiriDetMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // A second Dispose returns at once, so base.Dispose runs at most once through this
                // path.
                if (IsDisposed)
                    return;
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is logged and rethrown, so callers still see it.
                throw;
            }
        }
    }
}
