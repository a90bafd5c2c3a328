/*
 * Keeps items in memory per key, each with a last-touched time, and drops items left unused for
 * longer than CachingTime seconds. UpdateTimeAsync stores or merges an item and, under a
 * semaphore, starts a background loop if none is running. That loop scans every 30 seconds,
 * removes expired keys through Clear, and ends once the store is empty. Reads through TryGetValue
 * and GetAll refresh timestamps, so reading keeps entries alive. Clear reports removals through
 * both collection events, and ClearAll through OnCollect.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System.Threading;
using Nito.AsyncEx;
using Jaeger;
namespace PacketParser.Caching
{
    public class TimingCache<Key, T>
       : INpDisposable, IDisposable where T : class
    {
        /// <summary>
        /// Items and their last-touched times live in two dictionaries with the same keys, and each
        /// removal path here removes from both.
        /// </summary>
        ConcurrentDictionary<Key, T> entities = new ConcurrentDictionary<Key, T>();
        ConcurrentDictionary<Key, DateTime> timeDic = new ConcurrentDictionary<Key, DateTime>();
        string _contextGuid;
        /// <summary>
        /// Held only while isRunning is checked and set, so two concurrent updates cannot both
        /// start a collector loop.
        /// </summary>
        private readonly SemaphoreSlim sem = new SemaphoreSlim(1, 1);
        IItemAsyncMapper<T, T> _defaiultMapping;
        /// <summary>
        /// The Tasks returned by handlers are not awaited, so Clear and ClearAll return once the
        /// handlers have been called.
        /// </summary>
        public event Func<object, List<Key>, Task> OnCollect;
        public event Func<object, List<T>, Task> OnCollectValues;
        public TimingCache(string contextGuid, IItemAsyncMapper<T, T> defaultMapping, int CachingTimeSecends)
        {
            int line = 0;
            try
            {

                _contextGuid = contextGuid;
                line = 2;
                _defaiultMapping = defaultMapping;
                line = 3;
                CachingTime = CachingTimeSecends;
                line = 4;
                // Items of these listed types are replaced outright on update instead of being
                // mapped onto the cached instance.
                if (typeof(T) == typeof(Guid) || typeof(T) == typeof(DateTime) || typeof(T) == typeof(string)
              || typeof(T) == typeof(short) || typeof(T) == typeof(int) || typeof(T) == typeof(long)
              || typeof(T) == typeof(decimal) || typeof(T) == typeof(double) || typeof(T) == typeof(float)
              || typeof(T) == typeof(bool) || typeof(T) == typeof(byte))
                    isNewable = false;
                else
                    isNewable = true;
                // The exception is caught below and only logged, so construction still completes,
                // with a null mapper.
                if(defaultMapping==null)
                {
                    throw new Exception($"defaultMapping is null!!//Line:{line}");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }
        public int Count()
        {

            return entities.Count;
        }
        public int CachingTime { get; set; }
        public async Task UpdateTimeAsync(Key key, T item, string tranName = "")
        { 
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            int line = 0;
            try
            {
                line = 1;
                // The timestamp is refreshed even when item is null, and in that case nothing is
                // stored and no collector is started.
                if (!timeDic.TryGetValue(key, out DateTime date))
                {
                    line = 2;
                    timeDic.TryAdd(key, DateTime.Now);
                }
                else
                {
                    line = 3;
                    timeDic.TryUpdate(key, DateTime.Now, date);
                }
                line = 4;
                if (item != null && !item.Equals(null))
                {
                    line = 5;
                    // The entry stays in place while it is updated, so concurrent callers map onto
                    // the same cached instance.
                    entities.TryGetValue(key, out T cachedItem);
                    line = 6;
                    if (cachedItem != null && !cachedItem.Equals(null))
                    {
                        line = 7;
                        // When a different instance arrives, a newable T has its data mapped onto
                        // the cached object, so existing references see the update; a listed type
                        // simply takes the new item.
                        if (!ReferenceEquals(cachedItem, item))
                        {
                            line = 8;
                            if (isNewable)
                                await _defaiultMapping.MapAsync(_contextGuid, item, cachedItem, tranName);
                            else
                                cachedItem = item;
                        }
                        line = 10;
                    }
                    else
                    {
                        cachedItem = item;
                    }
                    line = 11;
                    entities[key] = cachedItem;
                    line = 12;
                    // The collector is started only after the entry is written, so the new loop
                    // begins with a non-empty store unless that entry was removed meanwhile.
                    await sem.WaitAsync();
                    try
                    {
                        line = 13;
                        if (!isRunning)
                        {
                            line = 14;
                            isRunning = true;
                            line = 15;
                            _CollectEntity =  Task.Run(CollectEntity);
                        }
                        line = 17;
                    }
                    finally
                    {
                        sem.Release();
                    }
                    line = 20;
                }
                line = 21;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (NullReferenceException ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line} item:{(item?.ToString() ?? "Null")}");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line} item:{(item?.ToString() ?? "Null")}");
            }
        }
        Task _CollectEntity;
        bool isRunning;
        bool isNewable;
        /// <summary>
        /// Passed to Task.Run as an async void method, so _CollectEntity completes at the first
        /// await rather than when the loop ends. Exceptions are logged, and isRunning is reset so a
        /// later update can start a new loop.
        /// </summary>
        async void CollectEntity()
        {
            try
            {
                isRunning = true;
                while (entities?.Count > 0)
                {
                    var keys = timeDic.Keys;
                    var retkeys = new List<Key>();
                    foreach (var key in keys)
                    {
                        if (timeDic.TryGetValue(key, out DateTime date))
                            if (DateTime.Now.Subtract(date).TotalSeconds > CachingTime)
                                retkeys.Add(key);
                    }
                    if (retkeys?.Count > 0)
                        Clear(retkeys);
                    await Task.Delay(30000);
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                isRunning = false;
            }
        }

        public bool TryRemove(Key key, out T item)
        {
            // Unlike Clear, this method and Remove raise no collection events.
            timeDic.TryRemove(key, out DateTime date);
            return entities.TryRemove(key, out item);
        }
        public void Clear(IEnumerable<Key> items)
        {
            try
            {
                // Events fire only when the time map is non-empty on entry, and then even if none
                // of the given keys matched, with empty lists.
                if (timeDic?.Count > 0)
                {
                    List<T> retvals = new List<T>();
                    List<Key> retkeys = new List<Key>();
                    if (items != null && items.Count() > 0)
                    {
                        foreach (var item in items)
                        {
                            // Keys missing from the time map are skipped; a key found there but
                            // missing from entities adds null to retvals.
                            if (item != null && timeDic.ContainsKey(item))
                            {
                                timeDic.TryRemove(item, out DateTime date);
                                entities.TryRemove(item, out T ret);
                                retvals.Add(ret);
                                retkeys.Add(item);

                            }
                        }
                    }
                    OnCollect?.Invoke(this, retkeys);
                    OnCollectValues?.Invoke(this, retvals);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        public bool TryGetValue(Key key, out T ret)
        {
            // A null key returns false before reaching the dictionaries, which throw on null keys.
            if (key == null)
            {
                ret = default(T);
                return false;
            }
            var ok = entities.TryGetValue(key, out ret);
            // Only a hit refreshes the timestamp. The compare-and-swap update is skipped if
            // another thread changed the time in between.
            if (ok && timeDic.TryGetValue(key, out DateTime date))
                timeDic.TryUpdate(key, DateTime.Now, date);
            return ok;
        }

        internal void Remove(Key item)
        {
            timeDic.TryRemove(item, out DateTime date);
            entities.TryRemove(item, out T entity);
        }

        public void ClearAll()
        {
            using var m = new JaegerMonitor();
            try
            {
                // Only OnCollect is raised, with a snapshot of every key taken before both maps
                // are cleared.
                if (OnCollect != null)
                {
                    if (timeDic?.Count > 0)
                    {
                        List<Key> keys = timeDic.Keys?.ToList();
                        OnCollect.Invoke(this, keys);
                    }
                }
                timeDic.Clear();
                entities.Clear();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        public List<T> GetAll()
        {
            // Every key's time is reset to now, so listing the whole cache postpones expiry of all
            // entries; the returned list is a copy of the values.
            foreach (var item in timeDic.Keys)
            {
                timeDic.AddOrUpdate(item, DateTime.Now, (Key key, DateTime value) =>
                {
                    return DateTime.Now;
                });
            }
            return entities.Values?.ToList();
        }
        #region IDisposable Support
        public void Dispose()
        {
            try
            {
                // A repeated Dispose returns early. Of these members only UpdateTimeAsync checks
                // IsDisposed, and a running collector loop ends on its next pass because the store
                // is empty.
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                timeDic.Clear();
                entities.Clear();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        public bool IsDisposed { get; private set; }
        #endregion
    }
}
