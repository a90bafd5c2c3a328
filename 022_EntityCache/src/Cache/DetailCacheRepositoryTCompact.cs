/*
 * Keeps three stores in step for one kind of record: the detail database repository, a timed cache
 * of full records (Entities), and the compact cache repository that holds a mapped short form of
 * each record. A save goes to the database first, and only a successful one puts the record into
 * Entities and, through UpdateCompactAsync, into the compact cache. For delivery and save-result
 * updates, the database is changed first; RefreshAsync then reads the record back and writes that
 * stored state into both caches. Failures inside the read and write methods are logged and turned
 * into null or a ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;

namespace EntityCache.Cache
{
    /// <summary>
    /// Cache of full records (T) in front of their database repository, which keeps the compact
    /// cache (TCompact) in step: every save, delivery or save result rewrites the compact entry of
    /// the record, and a removal drops it. Reads are served from the timed cache (Entities) and fall
    /// back to the database. This is the form over ICompactCacheRepository of one type argument; the
    /// form with the database row types as arguments is DetailCacheRepository of four.
    /// </summary>
    public abstract class DetailCacheRepository<T, TCompact> : INpDisposable, IDetailRepository<T>, IEditableDelivery
        where T : class, IHasGuid, IHasContext, IDeliverableEntity
        where TCompact : class, IHasGuid, IHasContext
    {
        /// <summary>
        /// Read while the constructor builds Entities, before a derived constructor body has run,
        /// so its getter must not rely on fields that constructor sets.
        /// </summary>
        public abstract IItemAsyncMapper<T, T> MapperTtoT { get; }
        /// <summary>
        /// Called with a null target when the record has no compact entry yet, and with the
        /// existing compact to overwrite it in place.
        /// </summary>
        public abstract IItemAsyncMapper<T, TCompact> MapperTtoTCompact { get; }

        public bool IsDisposed { get; private set; }
        protected IDetailRepository<T> DetailDbRepository { get; private set; }
        /// <summary>
        /// Owned by this instance: Dispose disposes it as well.
        /// </summary>
        protected ICompactCacheRepository<TCompact> CompactRepository { get; private set; }
        protected TimingCache<Guid, T> Entities { get; private set; }
        public WebContextHolder Context => DetailDbRepository?.Context;

        protected DetailCacheRepository(ICompactCacheRepository<TCompact> compactCacheRepository, IDetailRepository<T> dbRepository, int CachingTimeSeconds)
        {
            // Assigned first because Context, read for the cache below, comes from this
            // repository; a null argument throws before any cache is created.
            DetailDbRepository = dbRepository ?? throw new ArgumentNullException(nameof(dbRepository));
            CompactRepository = compactCacheRepository ?? throw new ArgumentNullException(nameof(compactCacheRepository));
            Entities = new TimingCache<Guid, T>(Context?.Guid ?? "", MapperTtoT, CachingTimeSeconds);
        }

        private void ThrowIfDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Counts only what is held in the cache.
        /// </summary>
        public int Count()
        {
            ThrowIfDisposed();
            return Entities.Count();
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            return DetailDbRepository.DbCountAsync(status, token, tranName);
        }

        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            try
            {
                if (Entities.TryGetValue(guid, out T temp))
                    return temp;
                var value = await DetailDbRepository.GetAsync(guid, token, tranName);
                if (value != null)
                    await Entities.UpdateTimeAsync(value.Guid, value, tranName ?? "");
                return value;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return null;
            }
        }

        public virtual T Get(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            try
            {
                if (Entities.TryGetValue(guid, out T temp))
                    return temp;
                var value = DetailDbRepository.Get(guid, token, tranName);
                if (value != null)
                    Entities.UpdateTimeAsync(value.Guid, value, tranName ?? "").ConfigureAwait(false).GetAwaiter().GetResult();
                return value;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return null;
            }
        }

        /// <summary>
        /// Writes the compact form of the record into the compact cache, over the cached entry
        /// when there is one.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateCompactAsync(T item, short tryCount, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (item == null)
                return ret;
            var compact = await CompactRepository.GetEntityAsync(item.Guid, false, token, tranName);
            // An existing compact is overwritten in place, and nothing is added to ret for it.
            // Only a new compact goes through AddOrUpdateEntitiesAsync, whose result is recorded.
            // Example: the first save of record X adds a compact for X, and a later save maps X
            // onto that same compact object.
            if (compact != null)
                await MapperTtoTCompact.MapAsync(item.ContextGuid, item, compact, tranName ?? "", token);
            else
                ret.AddReturnedValue(await CompactRepository.AddOrUpdateEntitiesAsync(await MapperTtoTCompact.MapAsync(item.ContextGuid, item, null, tranName ?? "", token), tryCount, tranName));
            return ret;
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await DetailDbRepository.SaveAsync(item, tryCount, token, tranName));
                // A failed database save returns before either cache is touched, so both keep
                // their previous state.
                if (ret.HasError)
                    return ret;
                // Entities is written before the compact cache, so a mapping failure afterwards is
                // caught and reported with Entities already holding the new record.
                await Entities.UpdateTimeAsync(item.Guid, item, tranName ?? "");
                ret.AddReturnedValue(await UpdateCompactAsync(item, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await DetailDbRepository.SaveRangeAsync(items, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;
                // items is enumerated a second time here. Each record is cached and its compact
                // updated, with every result added to ret. A null element throws at item.Guid; the
                // exception is recorded, and later records are not cached.
                foreach (var item in items)
                {
                    await Entities.UpdateTimeAsync(item.Guid, item, tranName ?? "");
                    ret.AddReturnedValue(await UpdateCompactAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await DetailDbRepository.RemoveAsync(item, tryCount, token, tranName));
                // Both caches drop the record whatever the database result was.
                Entities.TryRemove(item, out _);
                ret.AddReturnedValue(await CompactRepository.RemoveFromEntitiesAsync(item, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        /// <summary>
        /// Cached entries of the listed Guids are cleared before the database call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Only Entities is cleared here; the compact cache is not changed by this method.
                // A cleared record is read from the database again on its next Get.
                Entities.Clear(items);
                ret.AddReturnedValue(await DetailDbRepository.KeepRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Listed records leave Entities even if the database delete then fails; the
                // compact cache is not changed.
                Entities.Clear(items);
                ret.AddReturnedValue(await DetailDbRepository.DeleteRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        /// <summary>
        /// Stores the database's new state of the record in both caches.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RefreshAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Reads back what the database stored, so the caches receive that state rather than
            // the request object. A record that is no longer found leaves both caches unchanged
            // and adds nothing to ret.
            var dbItem = await DetailDbRepository.GetAsync(guid, token, tranName);
            if (dbItem == null)
                return ret;
            ret.AddReturnedValue(await UpdateCompactAsync(dbItem, tryCount, token, tranName));
            // A cached record is mapped over in place, so callers holding that instance see the
            // new state; only a missing or null entry is inserted.
            if (Entities.TryGetValue(guid, out T cached) && cached != null)
                await MapperTtoT.MapAsync(dbItem.ContextGuid, dbItem, cached, tranName ?? "", token);
            else
                await Entities.UpdateTimeAsync(guid, dbItem, tranName ?? "");
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Inside the try here, unlike the other methods, so a call after Dispose is logged
                // and returned in ret instead of thrown.
                ThrowIfDisposed();
                ret.AddReturnedValue(await DetailDbRepository.SetSaveResultAsync(item, token, tryCount, tranName));
                // Runs even when the database call reported an error, since ret is not checked in
                // between.
                ret.AddReturnedValue(await RefreshAsync(item.Guid, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ThrowIfDisposed();
                ret.AddReturnedValue(await DetailDbRepository.SetDeliveryAsync(del, token, tryCount, tranName));
                ret.AddReturnedValue(await RefreshAsync(del.Guid, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // Passes straight to the database; neither cache is consulted.
            return DetailDbRepository.GetAllNotSentAsync(token, tranName);
        }

        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // The compact cache repository given to the constructor is disposed here too, so
                // it must not be in use by another live owner.
                CompactRepository?.Dispose();
                CompactRepository = null;
                DetailDbRepository?.Dispose();
                DetailDbRepository = null;
                // Entities is disposed but not set to null, while Context turns null once
                // DetailDbRepository is cleared.
                Entities?.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
    }
}
