/*
 * Wraps a database-backed detail repository with an in-memory, time-limited cache of full
 * entities, and keeps a separate compact cache repository in step with it. Reads look in the
 * timing cache first; on a miss they load from the database and store the row they find. Writes go
 * to the database first and then refresh the detailed cache and the compact projection, using the
 * two mappers that subclasses supply. Most failures are logged and then either returned inside a
 * ReturnedSaveFuncInfo or turned into a null result. Dispose releases both wrapped repositories.
 */
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache
{
    /// <summary>
    /// Subclasses supply only the two mappers. The constructor wires up the database repository,
    /// the compact cache and the timing cache, and every other member works on those three.
    /// </summary>
    public abstract class DetailCacheRepository<T, TCompact, U, UCompact> : INpDisposable, IDetailRepository<T>, IEditableDelivery
        where T : class, IHasGuid, IHasContext, IDeliverableEntity
        where TCompact : class, IHasGuid, IHasContext
        where U : class, IHasGuid, IDeliverableEntity, new()
        where UCompact : class, IHasGuid, new()
    {
        /// <summary>
        /// Copies one full entity onto another. The timing cache is built with it, and
        /// SetSaveResultAsync and SetDeliveryAsync use it to copy a freshly read database row onto
        /// the cached instance.
        /// </summary>
        public abstract IItemAsyncMapper<T, T> MapperTtoT { get; }
        /// <summary>
        /// Builds or updates the compact projection of an entity. Given an existing target it maps
        /// into that instance; given null, the returned object is what gets added to the compact
        /// cache.
        /// </summary>
        public abstract IItemAsyncMapper<T, TCompact> MapperTtoTCompact { get; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Source of truth behind the cache. Cache misses read from it, and most writes reach it
        /// before either cache is touched. DeleteRangeAsync and KeepRangeAsync are the exceptions:
        /// they clear their cache entries first.
        /// </summary>
        internal IDetailRepository<T> DbRepository { get; private set; }

        /// <summary>
        /// Receives the compact form of each saved or delivered entity and is told when an entity
        /// is removed.
        /// </summary>
        protected ICompactCacheRepository<TCompact, UCompact> CompactCacheRepository { get; set; }

        /// <summary>
        /// Counts rows in the database, not in the cache, and passes a default cancellation token.
        /// </summary>
        public Task<int> DbCountAsync(bool? status, string tranName)
        {
            return DbRepository.DbCountAsync(status,default, tranName);
        }

        /// <summary>
        /// Taken from the database repository. Its Guid is passed to the timing cache and to every
        /// mapper call.
        /// </summary>
        public WebContextHolder Context
        {
            get
            {
                return DbRepository.Context;
            }
        }

        /// <summary>
        /// Time-limited store of full entities keyed by their Guid; UpdateTimeAsync both stores an
        /// entry and restarts its timer.
        /// </summary>
        protected TimingCache<Guid, T> Entities { get; private set; }

        /// <summary>
        /// Builds the timing cache from the mapper and the caching time. DbRepository must be
        /// assigned before Entities, because Context reads through DbRepository.
        /// </summary>
        public DetailCacheRepository(ICompactCacheRepository<TCompact, UCompact> compactCacheRepository, IDetailRepository<T> dbRepository, int CachingTimeSeconds)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {

                    // A null argument throws here, but the handler below catches and logs it, so
                    // construction still returns, with the remaining properties left unset.
                    DbRepository = dbRepository ?? throw new ArgumentNullException(nameof(dbRepository));

                    CompactCacheRepository = compactCacheRepository ?? throw new ArgumentNullException(nameof(compactCacheRepository));

                    // CachingTimeSeconds becomes the initial value of the CachingTime property,
                    // which can be changed later.
                    Entities = new TimingCache<Guid, T>(Context.Guid, MapperTtoT, CachingTimeSeconds);
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
            }
        }

        /// <summary>
        /// Returns the number of entries currently held in memory, which can be lower than the
        /// database count once entries expire or are cleared.
        /// </summary>
        public int Count()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return Entities.Count();
        }

        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // Cache entries are cleared before the database call, so they stay gone even
                    // if the delete fails; the next read then reloads whatever is still in the
                    // database.
                    Entities.Clear(items);

                    ret.AddReturnedValue(await DbRepository.DeleteRangeAsync(items,tryCount,default, tranName));

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the cached instance on a hit. On a miss it loads from the database and caches
        /// the result, and it returns null both when the row is absent and when any error other
        /// than ThreadAbortException occurs.
        /// </summary>
        public virtual async Task<T> GetAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                // Step marker written into the error log as #Line_n, so a logged failure shows how
                // far the lookup got.
                int line = 0;

                try
                {
                    line = 1;

                    if (Entities == null)
                    {
                        throw new NullReferenceException(nameof(Entities));
                    }

                    line = 2;

                    if (Entities.TryGetValue(guid,out T temp))
                    {
                        line = 3;

                        return temp;
                    }
                    else
                    {
                        line = 4;

                        T value = await DbRepository.GetAsync(guid, default, tranName);

                        line = 5;

                        // A missing row is not cached, so each later call for the same Guid
                        // queries the database again.
                        if (value == null)
                        {
                            return null;
                        }

                        line = 6;

                        // Stored under the loaded entity's own Guid with an empty transaction
                        // name.
                        await Entities.UpdateTimeAsync(value.Guid, value,"");

                        line = 7;

                        return value;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc, "#Line_" + line);

                    return null;
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart of GetAsync with the same hit, miss and null rules, but without
        /// the step marker in the log.
        /// </summary>
        public virtual T Get(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    if (Entities == null)
                    {
                        throw new NullReferenceException(nameof(Entities));
                    }


                    if (Entities.TryGetValue(guid, out T temp))
                    {
                        return temp;
                    }
                    else
                    {
                        T value = DbRepository.Get(guid, default, tranName);

                        if (value == null)
                        {
                            return null;
                        }

                        Entities.UpdateTimeAsync(value.Guid, value, "");

                        return value;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);

                    return null;
                }
            }
        }

        /// <summary>
        /// Order is database, detailed cache, compact cache. If the database call throws, neither
        /// cache is touched and the exception is added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    ret.AddReturnedValue(await DbRepository.RemoveAsync(item, tryCount, default, tranName));

                    // The discard ignores whether the entry was cached at all; an absent Guid is
                    // not an error.
                    Entities.TryRemove(item,out _);

                    ret.AddReturnedValue(await CompactCacheRepository.RemoveFromEntitiesAsync(item, tryCount, tranName));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }


        /// <summary>
        /// Clears the listed Guids from the timing cache before asking the database to keep them,
        /// so later reads of those items come from fresh database rows.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount,
            string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    Entities.Clear(items);

                    ret.AddReturnedValue(await DbRepository.KeepRangeAsync(items, tryCount, default, tranName));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Saves one entity and then mirrors it into both caches. The returned info collects the
        /// database result, plus the compact add when one is needed.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    ret.AddReturnedValue(await DbRepository.SaveAsync(item, tryCount, default, tranName));
                    // Stops before any cache is touched when the database reports an error, so
                    // neither cache holds data the database refused.
                    if (ret.HasError)
                        return ret;

                    await Entities.UpdateTimeAsync(item.Guid, item, tranName);

                    TCompact temp = await CompactCacheRepository.GetEntityAsync(item.Guid,tranName);

                    // An existing compact entry is updated in place by the mapper, with no further
                    // call to the compact repository. A missing one is created from a null target
                    // and added.
                    if(temp != null)
                    {
                        await MapperTtoTCompact.MapAsync(Context.Guid, item, temp, "");
                    }
                    else
                    {
                        ret.AddReturnedValue(await CompactCacheRepository.AddOrUpdateEntitiesAsync
                            (await MapperTtoTCompact.MapAsync(Context.Guid, item, null,""), tryCount, tranName));
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);

                    ret.AddReturnedValue(exc);
                }

                return ret;
            }
        }


        /// <summary>
        /// Same flow as SaveAsync applied to each item, with a retry. An exception during the
        /// database save or any cache update waits one second and reruns the whole method, the
        /// database save included. An error reported through HasError returns at once without
        /// retry.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                // Step marker recorded in the final log message so the failing stage is visible.
                int line = 0;

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // Holds a caught exception so the retry decision and the awaited delay happen
                // outside the catch block.
                object temp = null;

                try
                {
                    ret.AddReturnedValue(await DbRepository.SaveRangeAsync(items, tryCount, default, tranName));
                    if (ret.HasError)
                        return ret;

                    line = 1;

                    foreach (var item in items)
                    {
                        await Entities.UpdateTimeAsync(item.Guid,item,tranName);

                        line = 2;

                        TCompact itemTemp = await CompactCacheRepository.GetEntityAsync(item.Guid, tranName);

                        line = 3;

                        if (itemTemp != null)
                        {
                            await MapperTtoTCompact.MapAsync(Context.Guid, item, itemTemp, "");

                            line = 4;
                        }
                        else
                        {
                            ret.AddReturnedValue(await CompactCacheRepository.AddOrUpdateEntitiesAsync
                                (await MapperTtoTCompact.MapAsync(Context.Guid, item, null, ""), tryCount, tranName));

                            line = 5;
                        }
                    }
                }
                catch (Exception exc)
                {
                    temp = exc;
                }

                if (temp is Exception error)
                {
                    // The retry passes tryCount minus one. For example, tryCount 2 runs with 2, 1,
                    // 0 and -1, four attempts in all, and only the failure at -1 is logged and
                    // returned.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);

                        return await SaveRangeAsync(items, --tryCount, tranName);
                    }
                    else
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(error, $"Type Error:{typeof(T)},Line:{line}");

                        ret.AddReturnedValue(error);
                    }
                }

                return ret;
            }
        }



        /// <summary>
        /// Records a save response in the database, then rereads the row so both caches reflect the
        /// stored state rather than the response object. The disposal check sits inside the try, so
        /// a disposed instance returns the exception in the result instead of throwing it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token,
            short tryCount, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                ret.AddReturnedValue(await DbRepository.SetSaveResultAsync(item, token, tryCount, tranName));

                // The compact entry is always rebuilt from a null target and passed to
                // AddOrUpdateEntitiesAsync, unlike SaveAsync, which updates an existing compact
                // entry in place.
                T dbitem = await DbRepository.GetAsync(item.Guid, default, tranName);

                ret.AddReturnedValue(await CompactCacheRepository.AddOrUpdateEntitiesAsync
                    (await MapperTtoTCompact.MapAsync(Context.Guid,dbitem,null,""), tryCount, tranName));


                // The return value is ignored. When the Guid is not cached, temp is null and the
                // mapper receives a null target, as in the compact case.
                Entities.TryGetValue(item.Guid, out T temp);

                // Reference comparison: a database read that returns the very instance already
                // cached needs no copy.
                if (dbitem != temp)
                {
                    temp = await MapperTtoT.MapAsync(Context.Guid, dbitem, temp, "");

                    await Entities.UpdateTimeAsync(item.Guid, temp, tranName);
                }

            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);

                ret.AddReturnedValue(exc);
            }

            return ret;
        }

        /// <summary>
        /// Same sequence as SetSaveResultAsync, applied to a delivery record keyed by del.Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                ret.AddReturnedValue(await DbRepository.SetDeliveryAsync(del, token, tryCount, tranName));

                T dbitem = await DbRepository.GetAsync(del.Guid, default, tranName);

                ret.AddReturnedValue(await CompactCacheRepository.AddOrUpdateEntitiesAsync
                    (await MapperTtoTCompact.MapAsync(Context.Guid, dbitem,null, ""), tryCount, tranName));


                Entities.TryGetValue(del.Guid, out T temp);

                if (dbitem != temp)
                {
                    temp = await MapperTtoT.MapAsync(Context.Guid, dbitem, temp, "");

                    await Entities.UpdateTimeAsync(del.Guid, temp, tranName);
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);

                ret.AddReturnedValue(exc);
            }

            return ret;
        }

        /// <summary>
        /// Answered entirely by the database; the cache is not consulted.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return DbRepository.GetAllNotSentAsync(default, tranName);
        }

        /// <summary>
        /// Safe to call more than once: later calls return at the guard, and any exception is
        /// logged with the step reached instead of being thrown.
        /// </summary>
        public virtual void Dispose()
        {
            int line = 0;

            try
            {

                if (IsDisposed)
                {
                    return;
                }

                line = 2;

                // Set before anything is released, so a second call returns early even if
                // releasing the first repository throws.
                IsDisposed = true;

                line = 3;

                CompactCacheRepository?.Dispose();

                line = 4;

                CompactCacheRepository = null;


                line = 5;

                DbRepository?.Dispose();

                line = 6;

                DbRepository = null;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc, $"Line:{line}");
            }
        }


        /// <summary>
        /// Reads and writes the timing cache's caching time directly.
        /// </summary>
        public int CachingTime
        {
            get
            {
                return Entities.CachingTime;
            }
            set
            {
                Entities.CachingTime = value;
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, tryCount, tranName);
        public T Get(Guid guid, CancellationToken token, string tranName = null) => Get(guid, tranName);
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);
        public Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, tryCount, tranName);

    }
}
