/*
 * Puts a concurrent dictionary keyed by barcode string in front of a database barcode repository.
 * Single-barcode reads check the dictionary first and fall back to the database, storing what
 * comes back, while product-guid reads always query the database and store each returned row.
 * Removals take entries out of the dictionary before handing the delete to the database
 * repository, and they report the outcome or any caught exception through a ReturnedSaveFuncInfo
 * instead of throwing. A cancelled token makes reads return null and removals return a
 * cancellation error.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class BarcodeCacheRepository : CacheRepositoryNoGuiId<BarcodeBusiness, string>, IBarcodeRepository
    {
        private IBarcodeRepository DbRepository;

        /// <summary>
        /// Goes straight to the database repository, with no disposed check and no use of the
        /// dictionary.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>> GetAllConflictsAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllConflictsAsync(token, tranName);
        }

        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        /// <summary>
        /// TryAdd is the only way entries get in, so the first instance stored under a barcode
        /// stays until a remove call evicts it. Later database reads of the same barcode do not
        /// replace it, and this class adds no expiry of its own.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<string, BarcodeBusiness> Entities
            = new System.Collections.Concurrent.ConcurrentDictionary<string, BarcodeBusiness>();

        public BarcodeCacheRepository(INoGuidRepository<BarcodeBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);


            // The explicit cast throws InvalidCastException unless the injected repository also
            // implements IBarcodeRepository.
            this.DbRepository = (IBarcodeRepository)dbRepository;

            TimingCache = new TimingCache<string, BarcodeBusiness
                >(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<string, BarcodeBusiness> TimingCache { get; set; }
        public override PacketParser.Mapping.IItemAsyncMapper<BarcodeBusiness, BarcodeBusiness> Mapper => BarcodeMapper.Instance;
        public override void Dispose()
        {

            try
            {

                // A second Dispose call returns here instead of running base.Dispose again.
                if (IsDisposed)
                    return;
                this.DbRepository = null;
                // Clearing the dictionary reference means any member that skips the disposed check
                // would hit a NullReferenceException afterwards.
                this.Entities = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A null or empty barcode returns null without touching the database. For example, the
        /// first call for "123" misses, loads the row from the database and caches it, and a second
        /// call then returns that cached instance. Cancellation is checked even on a cache hit, so
        /// a cancelled token yields null.
        /// </summary>
        public async Task<BarcodeBusiness> GetAsync(string barcode, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(barcode))
                {
                    return null;
                }
                Entities.TryGetValue(barcode, out BarcodeBusiness entity);
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                if (entity != null)
                {
                    return entity;
                }
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                var res = await DbRepository.GetAsync(barcode, token, tranName);
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                if (res != null)
                {
                    // When a concurrent caller has already added this barcode, TryAdd keeps that
                    // caller's instance, yet this call still returns its own database result.
                    Entities.TryAdd(barcode, res);
                }
                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
        /// <summary>
        /// The line variable records the last step reached so the error log can show where the
        /// exception happened. The database is queried on every call, and each result row is cached
        /// under its BarCode.
        /// </summary>
        public async Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken token, string tranName)
        {
            int line = 0;
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                line = 1;
                var dataAccesTask = await DbRepository.GetByPrdGuidAsync(prdGuid, token, tranName);
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                line = 2;
                // A null or empty result skips caching and is returned unchanged.
                if (dataAccesTask?.Count > 0)
                {
                    foreach (var item in dataAccesTask)
                    {
                        line = 3;
                        this.Entities.TryAdd(item.BarCode, item);
                        line = 4;
                        // Cancelling partway leaves the rows already added in the dictionary, but
                        // the caller receives null.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }

                    }
                }
                return dataAccesTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"line={line}");
                throw;
            }
        }
        /// <summary>
        /// First reloads the product's barcodes through GetByPrdGuidAsync, which puts them into the
        /// dictionary. It then scans every cached value with the same PrdGuid, so entries cached
        /// earlier by GetAsync are evicted as well. Only after that is the delete sent to the
        /// database.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            int line = 0;
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor("RemoveAsync_prdGuid");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                line = 1;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var oldData = await GetByPrdGuidAsync(new List<Guid>() { prdGuid }, token, tranName);
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                line = 2;
                // ConcurrentDictionary.Values returns a snapshot, so removing keys inside the loop
                // below does not disturb the enumeration.
                var items = Entities?.Values.Where(p => p.PrdGuid == prdGuid);
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        if (item != null)
                        {
                            Entities.TryRemove(item.BarCode, out BarcodeBusiness del);
                        }
                    }
                }
                line = 10;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // The database result is merged into ret. A cancellation after eviction leaves the
                // cache emptied for this product while the database rows stay in place.
                ret.AddReturnedValue(await DbRepository.RemoveAsyncByPrdGuid(prdGuid, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                // Errors are logged and folded into ret rather than rethrown, so callers must
                // inspect the returned info. The disposed check sits outside the try and still
                // throws.
                Log.Error(ex, $"The Error Line IS : {line}//IsDisposed:{IsDisposed}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The entry is evicted before the database delete. If the token is cancelled at that
        /// point, the row stays in the database and the next GetAsync reloads it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor("RemoveAsync_StringBarcode");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Entities.TryRemove(barCode, out BarcodeBusiness del);
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                ret.AddReturnedValue(await DbRepository.RemoveAsync(barCode, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Unlike RemoveAsyncByPrdGuid, this removes only the barcodes the database returns for the
        /// given products and does not scan the dictionary. A cancellation inside the loop leaves
        /// the eviction partial and skips the database delete.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {


                var oldData = await GetByPrdGuidAsync(prdGuid, token, tranName);
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if ((oldData != null && oldData.Any()))
                {
                    foreach (var item in oldData)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        Entities.TryRemove(item.BarCode, out BarcodeBusiness del);
                    }
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                ret.AddReturnedValue(await DbRepository.RemoveRangeAsync(prdGuid, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
