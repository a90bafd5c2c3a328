/*
 * Serves product serials through SyncCacheRepository, with a TimingCache built from ContextGuid,
 * the serial mapper and the caching time. Most serial queries check IsDisposed and forward
 * straight to the wrapped repository. RemoveByPrdGuidAsync is the exception: it deletes a
 * product's serials in the database first, then removes the matching entries from TimingCache, and
 * reports failures through ReturnedSaveFuncInfo instead of throwing.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class PrdSerialCacheRepository : SyncCacheRepository<PrdSerialBusiness>, IPrdSerialRepository
    {
        #region Properties

        IPrdSerialRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<PrdSerialBusiness, PrdSerialBusiness> Mapper => PrdSerialMapper.Instance;

        protected override TimingCache<Guid, PrdSerialBusiness> TimingCache { get; set; }
        #endregion

        public PrdSerialCacheRepository(IPrdSerialRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {

            this.dbRepository = dbRepository;
            // Built after the base constructor. The Mapper override is available because it
            // returns the PrdSerialMapper.Instance singleton.
            TimingCache = new TimingCache<Guid, PrdSerialBusiness>(ContextGuid, Mapper, CachingTime);
        }
        public Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAsync(serialNumber, token, tranName);
        }
        /// <summary>
        /// Only an IsDisposed failure escapes as an exception. Other errors are logged and added to
        /// the returned ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // The database result is merged with ReturnedState.DoNothing. An error there stops
                // the method before any cache entry is touched.
                ret.AddReturnedValue(await dbRepository.RemoveByPrdGuidAsync(prdGuid, tryCount, token, tranName), ReturnedState.DoNothing);
                if (ret.HasError) return ret;

                // The base GetAllAsync supplies the list that is scanned for this product's
                // serials.
                var lstAll = await GetAllAsync(token, tranName);
                foreach (var item in lstAll)
                {
                    if (item.ProductGuid == prdGuid)
                    {
                        // Entries already missing from the cache are skipped silently, because the
                        // result of TryRemove and the removed item are ignored.
                        TimingCache.TryRemove(item.Guid, out PrdSerialBusiness oldItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in the result instead of being rethrown, so callers
                // must check HasError.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;



                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Overload chosen by a ProductSerialFilter. It returns business items straight from the
        /// database.
        /// </summary>
        public Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// Overload chosen by a serial string. It returns report rows, not business items.
        /// </summary>
        public Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(serial, token, tranName);
        }
        /// <summary>
        /// Unlike its neighbours this has no IsDisposed check, so it must be called before Dispose
        /// clears dbRepository.
        /// </summary>
        public Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName)
        {
            return dbRepository.GetAllWithoutDetailAsync(token, tranName);
        }
    }
}
