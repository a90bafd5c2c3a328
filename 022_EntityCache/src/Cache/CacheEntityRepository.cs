/*
 * Wraps a database repository of Guid-keyed entities with a TimingCache built for the inner
 * repository's context. Reads are served from the cache first and fall through to the database on
 * a miss, storing what they load. Writes such as saves, sanad numbers and delivery updates go to
 * the database first and touch the cache only afterwards. Save results clear the cached entry,
 * reload it and map the stored state onto the instance that is then cached. Most members check
 * IsDisposed first, because Dispose clears both the inner repository and the cache.
 */
namespace EntityCache.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business;
    using EntityCache.Core;
    using PacketParser.Caching;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.EventArgs;
    using PacketParser.Mapping;
    using Serilog;

    /// <summary>
    /// Abstract because the derived class supplies the Mapper that copies one T onto another; the
    /// constructor reads it while building the cache, so it must already be usable before the
    /// derived constructor body runs.
    /// </summary>
    public abstract class CacheEntityRepository<T, K> : IEntityRepository<T, K>
       where T : class, IEntityCache,IHasSanadNo,IHasContext
    {
        #region "Fields"

        /// <summary>
        /// The wrapped database repository that all persistence goes through; Dispose sets it to
        /// null, after which Context and ContextGuid also return null.
        /// </summary>
        private IEntityRepository<T, K> dbRepository;


        #endregion

        #region "Properties"

        public abstract IItemAsyncMapper<T, T> Mapper { get; }
        public bool IsDisposed { get; private set; } = false;


        public WebContextHolder Context => dbRepository?.Context;
        /// <summary>
        /// The database write comes first, and only a result without error updates the cached
        /// instance in place; an entity that is not cached is left for the next GetAsync to load
        /// with the new number.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            var dbRet = await dbRepository.SetSanadNoAsync(guid, sanadNo, token, tranName);
            if (!dbRet.HasError)
            {
                TimingCache.TryGetValue(guid, out var itemInCAche);
                if (itemInCAche != null)
                    itemInCAche.SanadNo = sanadNo;
            }

            return dbRet;
        }
        public string ContextGuid => Context?.Guid;


        #endregion
        #region "Events"

        public event Func<object, List<Guid>, Task> OnCollect;

        #endregion

        /// <summary>
        /// Any failure other than a thread abort is logged and rethrown, so a partly built
        /// repository never reaches the caller; the monitor is disposed when the constructor ends.
        /// </summary>
        public CacheEntityRepository(IEntityRepository<T, K> dbRepository, int CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                this.dbRepository = dbRepository;
                // ContextGuid reads through dbRepository, so the field must be assigned on the
                // line above before the cache is created.
                TimingCache = new TimingCache<Guid, T>(ContextGuid, Mapper, CachingTime);

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public TimingCache<Guid, T> TimingCache { get; private set; }

        public int CachingTime
        {
            get => TimingCache.CachingTime;
            set => TimingCache.CachingTime = value;
        }
        /// <summary>
        /// Puts an item into the cache without saving it; Guid.Empty is rejected because it is the
        /// key other members use for a null item.
        /// </summary>
        public virtual async Task Add2CacheAsync(T item, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            if (item.Guid == Guid.Empty)
                throw new ArgumentException("Guid is Empty");

            await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);

        }
        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

           
            // A cached null counts as a miss, so the database is asked again, and the loaded value
            // is handed to the cache even when it is null.
            if (TimingCache.TryGetValue(guid, out T val) && val != null)
                return val;

            val = await dbRepository.GetAsync(guid,  token,tranName);
            TimingCache.UpdateTimeAsync(guid, val);

            return val;

        }

        public List<K> GetAllByDeliveryStatus(bool isDelivered)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);


            // The inner repository has no delivery-status query to pass this to.
            throw new NotSupportedException(nameof(GetAllByDeliveryStatus));
        }

        public Task<List<K>> GetAllByDeliveryStatusAsync(bool isDelivered)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);


            // The inner repository has no delivery-status query to pass this to.
            throw new NotSupportedException(nameof(GetAllByDeliveryStatusAsync));
        }

        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);


            // The entry is dropped before the database delete and whatever its result, so after a
            // failed delete the entity is simply reloaded from the database on the next read.
            TimingCache.TryRemove(item, out var val);
            return await dbRepository.RemoveAsync(item, tryCount, token, tranName);
        }
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);


            // The cache is updated only after a save without error, so a failed save never
            // shows up in the cache. A null item is keyed as Guid.Empty.
            var dbRet = await dbRepository.SaveAsync(item, tryCount, token, tranName);
            if (!dbRet.HasError)
                await TimingCache.UpdateTimeAsync(item?.Guid ?? Guid.Empty, item,tranName);
            return dbRet;

        }
        /// <summary>
        /// Every failure, including the disposed check, is caught, logged and returned in the
        /// result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);


                // Removing the entry first makes the GetAsync below miss the cache, load a fresh
                // copy from the database and cache that copy again.
                TimingCache.TryRemove(item?.Guid ?? Guid.Empty, out var val);
                ret.AddReturnedValue(
                    await dbRepository.SetSaveResultAsync( item,  token,  tryCount, tranName),
                    default(ReturnedState),
                    "SetSaveResultAsync"
                    );


                var temp =  await GetAsync(item?.Guid ?? Guid.Empty, token);
                // For an order, the cached reception and pardakht entries it links to are cleared
                // from this context's cache and the links on the order are blanked, so both are
                // reloaded on their next read.
                if (temp?.GetType() == typeof(OrderBusiness))
                {
                    var tt = (OrderBusiness)(object)temp;
                    await ClsCache.GetCache(ContextGuid)
                        .CacheRepository.IReception.ClearCachedItemAsync(tt?.ReceptionGuid ?? Guid.Empty, token, tranName);
                    await ClsCache.GetCache(ContextGuid)
                        .CacheRepository.IPardakht.ClearCachedItemAsync(tt?.PardakhtGuid ?? Guid.Empty, token, tranName);
                    tt.ReceptionGuid = Guid.Empty;
                    tt.PardakhtGuid = Guid.Empty;
                }
                var db =  await dbRepository.GetAsync(item?.Guid ?? Guid.Empty, token, tranName);
                // With a class-constrained T, != compares references, so the second database load
                // is mapped onto the instance GetAsync just cached unless the inner repository
                // returned the same object both times.
                if(db != temp)
                    await Mapper.MapAsync(ContextGuid,db,temp,"",token);


            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                Log.Error(ex,"");
            }

            return ret;
        }
        /// <summary>
        /// Failures, including a null item or a disposed repository, are logged with the last step
        /// reached and returned in the result, never thrown.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Progress marker set before each step; the last value reached is written to the log
            // so the failing step can be identified.
            int line = 0;
          
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                line = 10;
                if (item == null)
                    throw new System.NullReferenceException("item is null!!");

                line = 11;
                ret.AddReturnedValue(
                    await dbRepository.SetDeliveryAsync(item, token, tryCount, tranName),
                    default(ReturnedState),
                    "SetDeliveryAsync"
                    );

                line = 2;
                // After the delivery update the entity is reloaded from the database and, if
                // found, handed to the cache under its own Guid.
                var temp = await dbRepository.GetAsync(item?.Guid ?? Guid.Empty, token, tranName);
                line = 3;
                if (temp != null)
                {
                    line = 4;
                    TimingCache.UpdateTimeAsync(temp.Guid, temp);
                    line = 5;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}\r\n"+
                                $"isDisposed:{this.IsDisposed}\r\n"+
                                $"token is cancelled:{token.IsCancellationRequested}");
                ret.AddReturnedValue(ex, "");


            }
           
            return ret;


        }

   
        /// <summary>
        /// This and GetReportAsync pass straight through to the database; the cache is neither read
        /// nor filled.
        /// </summary>
        public Task<List<T>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            return dbRepository.GetAllNotSentAsync(token, tranName);
        }

        public Task<K> GetReportAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            return dbRepository.GetReportAsync(guid, token, tranName);
        }

        /// <summary>
        /// IsDisposed is set before the inner repository is disposed, so a second call returns at
        /// once even if the first one threw, and guarded members then raise
        /// ObjectDisposedException.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                dbRepository?.Dispose();
                dbRepository = null;
                this.TimingCache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Forwards the count query to the database unchanged; cached entries play no part in the
        /// count.
        /// </summary>
        public Task<int> DbCountAsync(Boolean? status, CancellationToken token, string tranName)
        {
            return dbRepository.DbCountAsync(status, token, tranName);
        }


        /// <summary>
        /// Drops only the cached entry; the stored entity is untouched and will be reloaded by the
        /// next GetAsync.
        /// </summary>
        public async Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            TimingCache.TryRemove(guid, out T item);

        }
        /// <summary>
        /// Empties the whole cache for this context without touching the database.
        /// </summary>
        public async Task ClearCachedAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            TimingCache.ClearAll();

        }

    }

}
