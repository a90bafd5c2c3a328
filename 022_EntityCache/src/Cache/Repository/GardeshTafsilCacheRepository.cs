/*
 * Wraps an IGardeshTafsilRepository so it can be served through the shared CacheRepository base
 * with its own Guid-keyed TimingCache. The specialised queries, the balance lookup, the keep and
 * the delete calls all pass straight to the wrapped repository. Each of them first refuses to run
 * once the object is disposed. It then returns the inner task without awaiting it, so results,
 * exceptions and cancellation come directly from the wrapped call. Dispose drops the inner
 * reference and hands the rest of the cleanup to the base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class GardeshTafsilCacheRepository : CacheRepository<GardeshTafsilBusiness>, IGardeshTafsilRepository
    {
        /// <summary>
        /// Typed reference to the same repository passed to the base, needed for the
        /// entity-specific methods; it is set to null in Dispose, which is why each method checks
        /// IsDisposed first.
        /// </summary>
        private IGardeshTafsilRepository dbRepository;
        /// <summary>
        /// Both flags are overridden to a fixed true for this entity; what they switch on is
        /// decided by the base type.
        /// </summary>
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public GardeshTafsilCacheRepository(IGardeshTafsilRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            this.dbRepository = dbRepository;
            // Mapper is read during construction, and it already has a value here because the
            // override returns a static singleton rather than an instance field; the cache uses
            // the same CachingTime that was given to the base.
            TimingCache = new TimingCache<Guid, GardeshTafsilBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, GardeshTafsilBusiness> TimingCache { get; set; }

        public Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            // A call after Dispose fails here with ObjectDisposedException naming this type,
            // instead of reaching the nulled dbRepository.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The task is returned unawaited, and this method neither reads nor fills TimingCache,
            // so each filtered query goes to the wrapped repository.
            return dbRepository.GetAllAsync(filter, system, tranName, token);
        }

        public Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid, EnSystem system, int top, DateTime? Date1, DateTime? Date2, List<Guid> listMoeinGuid, Guid? kolGuid, bool? status, string tranName, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Every argument, including the nullable dates, kolGuid and status, goes through
            // unchanged; this layer applies no defaults or bounds to top.
            return dbRepository.GetAllFromVSanadDetAsync(listTafsilGuid, system, top, Date1, Date2, listMoeinGuid, kolGuid, status, tranName, token);
        }

        public Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1, DateTime? date2, string tranName, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            return dbRepository.GardeshBallanceAsync(tafsilGuid, moeinGuid, date1, date2, tranName, token);
        }
        public Task<GardeshTafsilBusiness> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            return dbRepository.GetLastTransactionAsync(tafsilGuid, system, tranName, token);
        }

        public Task KeepRangeAsync(IEnumerable<Guid> guids, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Forwarded as is; nothing in this method touches TimingCache for the given guids.
            return dbRepository.KeepRangeAsync(guids, tryCount, token, tranName);
        }

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The three guid sequences and tryCount reach the inner repository untouched, and its
            // ReturnedSaveFuncInfo is returned directly.
            return dbRepository.DeleteRangeAsync(kolGuid, moeinGuid, tafsilGuid, tryCount, tranName, token);

        }
        /// <summary>
        /// Static singleton mapper, shared with the TimingCache built in the constructor.
        /// </summary>
        public override IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsilBusiness> Mapper => GardeshTafsilMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // A second Dispose returns at once, so base.Dispose runs at most once through this
                // path.
                if (IsDisposed)
                    return;
                // Cleared before base.Dispose, so the inner repository is already unreachable from
                // this object if the base throws.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is logged with an empty message and then rethrown, so callers
                // still see the failure with its original stack trace.
                throw;
            }
        }
    }
}
