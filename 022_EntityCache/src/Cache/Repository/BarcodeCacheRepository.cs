/*
 * Fronts an IBarcodeRepository with two caches of BarcodeBusiness keyed by barcode string: the
 * TimingCache handed to the base, and a private ConcurrentDictionary that only this class fills. A
 * lookup by barcode checks the dictionary first and falls back to the store. A lookup by product
 * Guid always queries the store and records every returned row. The removal methods drop matching
 * dictionary entries first and then ask the store to delete; exceptions and cancellation become
 * errors in a ReturnedSaveFuncInfo instead of being thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class BarcodeCacheRepository : CacheRepositoryNoGuiId<BarcodeBusiness, string>, IBarcodeRepository
    {
        /// <summary>
        /// Typed reference to the constructor's store, kept so barcode-specific calls need no cast;
        /// Dispose sets it to null.
        /// </summary>
        private IBarcodeRepository _dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<string, BarcodeBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<BarcodeBusiness, BarcodeBusiness> Mapper => BarcodeMapper.Instance;
        /// <summary>
        /// Barcode-to-entity map with no expiry. Entries leave it only through the three remove
        /// methods, and Dispose drops the whole map.
        /// </summary>
        private ConcurrentDictionary<string, BarcodeBusiness> Entities = new ConcurrentDictionary<string, BarcodeBusiness>();
        public BarcodeCacheRepository(INoGuidRepository<BarcodeBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            _dbRepository = (IBarcodeRepository)dbRepository;
            TimingCache = new TimingCache<string, BarcodeBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Clears both references before base.Dispose. Exceptions are logged but not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                _dbRepository = null;
                Entities = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns null, without touching the store, for a null or empty barcode and whenever the
        /// token is cancelled, so null means either not found or cancelled. Example: the first call
        /// for a barcode misses the dictionary, reads the store and caches the row; a second call
        /// returns that same object from the dictionary.
        /// </summary>
        public async Task<BarcodeBusiness> GetAsync(string barcode, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(barcode)) return null;

                Entities.TryGetValue(barcode, out BarcodeBusiness itm);
                if (token.IsCancellationRequested) return null;
                if (itm != null) return itm;
                if (token.IsCancellationRequested) return null;
                var result = await _dbRepository.GetAsync(barcode, token, tranName);
                if (token.IsCancellationRequested) return null;
                // Null results are not stored, so a missing barcode goes to the store again on
                // every call. If another caller added an entry meanwhile, TryAdd keeps it, but
                // this call still returns its own result.
                if (result != null)
                    Entities.TryAdd(barcode, result);
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Always queries the store, even for barcodes already in the dictionary, and records each
        /// returned row there. The line counter goes into the error log to show how far the method
        /// got.
        /// </summary>
        public async Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken token, string tranName)
        {
            int line = 0;
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                line = 1;
                var result = await _dbRepository.GetByPrdGuidAsync(prdGuid, token, tranName);
                if (token.IsCancellationRequested) return null;
                line = 2;
                if (result?.Count > 0)
                {
                    foreach (var item in result)
                    {
                        line = 3;
                        Entities.TryAdd(item.BarCode, item);
                        line = 4;
                        // Cancelling mid-loop returns null, although rows already added to the
                        // dictionary stay there.
                        if (token.IsCancellationRequested) return null;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"line={line}");
                throw;
            }
        }
        /// <summary>
        /// Loads the product's barcodes first so the dictionary filter below finds all of them,
        /// evicts those entries, then deletes in the store. Exceptions inside the try, including
        /// those rethrown by GetByPrdGuidAsync, are added to the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            int line = 0;
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor monitor = new JaegerMonitor("RemoveAsync_prdGuid");

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                line = 1;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                await GetByPrdGuidAsync(new List<Guid> { prdGuid }, token, tranName);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 2;
                // Values is evaluated once here and returns a snapshot, so removing entries while
                // the foreach walks it is allowed.
                var ls = Entities?.Values?.Where(p => p.PrdGuid == prdGuid);
                if (ls != null && ls.Any())
                    foreach (var item in ls)
                    {
                        if (item != null)
                            Entities.TryRemove(item.BarCode, out _);
                    }

                line = 10;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Runs only after eviction and a final cancellation check. Cancelling at that
                // check leaves the rows in the store but already out of the dictionary.
                var retRem = await _dbRepository.RemoveAsyncByPrdGuid(prdGuid, tryCount, tranName, token);
                ret.AddReturnedValue(retRem);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Error Line IS : {line}//IsDisposed:{IsDisposed}");
                ret.AddReturnedValue(ex, "", "RemoveAsyncByPrdGuid");
            }
            return ret;
        }
        /// <summary>
        /// Evicts before the cancellation check, so a cancelled call still removes the dictionary
        /// entry but not the store row. A null barcode makes TryRemove throw ArgumentNullException,
        /// which is caught and added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor monitor = new JaegerMonitor("RemoveAsync_StringBarcode");

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Entities.TryRemove(barCode, out _);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                ret.AddReturnedValue(await _dbRepository.RemoveAsync(barCode, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Uses GetByPrdGuidAsync to learn the barcodes of every product, evicts each one, then
        /// asks the store to delete the whole range. If that load was cancelled it returns null,
        /// and the next token check reports the cancellation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var ls = await GetByPrdGuidAsync(prdGuid, token, tranName);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ls != null && ls.Any())
                    foreach (var item in ls)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        Entities.TryRemove(item.BarCode, out _);
                    }

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                ret.AddReturnedValue(await _dbRepository.RemoveRangeAsync(prdGuid, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Passes straight to the store; the dictionary is neither filled nor cleared here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FillBarcodesAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.FillBarcodesAsync(token, tranName);
        }
    }
}
