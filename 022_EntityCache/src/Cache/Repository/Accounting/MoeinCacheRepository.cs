/*
 * Wraps a database repository for MoeinBusiness records in a time-limited in-memory cache keyed by
 * each record's Guid. Most reads and the tafsil-level calls go straight to the database
 * repository. Only the lookup by code checks the cache first, and it fills the cache on a miss.
 * The save and account-update paths write to the database first, then either refresh the cached
 * copies or clear the whole cache. Each method except the WebMoein overload of SaveRangeAsync
 * checks IsDisposed, and Dispose drops the database repository reference before the base class
 * disposes.
 */
namespace EntityCache.Cache.Repository.Accounting
{
    using Core.Repository.Accounting;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business.Accounting;
    using EntityCache.Core.Repository;
    using EntityCache.Mapping.BusinessMappers.Accounting;
    using PacketParser.BusinessLayer;
    using PacketParser.Caching;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Mapping;
    using Serilog;
    public class MoeinCacheRepository : SyncCacheRepository<MoeinBusiness>, IMoeinRepository
    {
        #region properties
        /// <summary>
        /// The database repository that calls are delegated to; it is set once in the constructor
        /// and set to null by Dispose.
        /// </summary>
        private IMoeinRepository dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        /// <summary>
        /// Singleton mapper that the constructor hands to the TimingCache, so the cache and the
        /// base class share one mapping.
        /// </summary>
        public override IItemAsyncMapper<MoeinBusiness, MoeinBusiness> Mapper { get { return MoeinMapper.Instance; } }

        protected override TimingCache<Guid, MoeinBusiness> TimingCache { get; set; }
        #endregion
        #region constructor
        /// <summary>
        /// Builds the cache from the base's ContextGuid, the mapper and the same CachingTime passed
        /// to the base, so entries in both expire on the same time setting.
        /// </summary>
        public MoeinCacheRepository(IMoeinRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, MoeinBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }
        #endregion
        #region functions

        /// <summary>
        /// Pass-through to the database repository; the returned byte array is not cached.
        /// </summary>
        public Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetGardeshHesabAsync(guid, token, tranName);
        }

        public async Task<MoeinBusiness> GetAsync(long moeinCode, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Scans every cached entry for the code, and a null from GetAll becomes a miss through
            // the null-conditional. SingleOrDefault throws InvalidOperationException if two cached
            // entries share the same code.
            MoeinBusiness ret = TimingCache.GetAll()?.SingleOrDefault(p => p.Code == moeinCode);
            if (ret != null)
                return ret;
            // On a miss the row is loaded from the database and cached under its Guid with an
            // empty transaction name. A null result is returned uncached, so an unknown code
            // reaches the database on every call.
            ret = await dbRepository.GetAsync(moeinCode, token, tranName);
            if (ret != null)
                await TimingCache.UpdateTimeAsync(ret.Guid, ret, "");
            return ret;
        }

        /// <summary>
        /// The range query always goes to the database, and its results are not added to the cache.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetAllBetweenCodesAsync(code1, code2, token, tranName);
        }

        /// <summary>
        /// Tafsil-level relations are written straight to the database and are not reflected in
        /// this cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid, List<TafsilGroupBusiness> lst, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.SaveMoeinRelationTafsilLevelAsync(moeinGuid, lst, tryCount, token, tranName);
        }

        public Task<List<TafsilGroupBusiness>> GetAllMoeinRelationTafsilLevelAsync(Guid moeinGuid)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllMoeinRelationTafsilLevelAsync(moeinGuid);
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            #region parameter check
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null or empty list returns an empty result without calling the database or
            // changing the cache.
            if (lstHesabsListMoein == null || !lstHesabsListMoein.Any())
                return new ReturnedSaveFuncInfo();
            #endregion
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SaveRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Folds the database result into ret so that the HasError check below reflects
                    // this save.
                    ret.AddReturnedValue(await dbRepository.SaveRangeAsync(lstHesabsListMoein, updateAccount, tryCount, token, tranName));
                    // With updateAccount and an error-free save each saved item replaces its cached
                    // copy. Otherwise the whole cache is cleared, so later lookups reload from the database.
                    if (updateAccount && !ret.HasError)
                        foreach (var item in lstHesabsListMoein)
                            await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                    else
                        TimingCache.ClearAll();
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Other exceptions, including ones raised while updating the cache, are logged
                    // and added to ret instead of propagating; ThreadAbortException is rethrown
                    // above.
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Updates the account amount in the database, then rereads the row by Guid and stores it
        /// in the cache. Because the disposed check sits inside the try, an ObjectDisposedException
        /// is logged and returned in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(UpdateAccountAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (IsDisposed)
                        throw new ObjectDisposedException(GetType().Name);
                    ret.AddReturnedValue(await dbRepository.UpdateAccountAsync(guid, p0, tryCount, token, tranName));
                    // Rereads the row from the database instead of patching a cached object, so
                    // the cached fields match what the update stored.
                    var item = await DbRepository.GetAsync(guid, token, tranName);
                    if (item != null)
                        await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// The filtered listing is served from the database only and does not read or fill the
        /// cache.
        /// </summary>
        public Task<IEnumerable<MoeinBusiness>> GetAllAsync(string search, Guid? kolGuid, Guid? tafsilLevelGuid, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(search, kolGuid, tafsilLevelGuid, token, status, tranName);
        }

        /// <summary>
        /// The next code is computed by the database repository and never from cached entries.
        /// </summary>
        public Task<long> NextCodeInGroupAsync(Guid KolGuid, long startCode, long endCode, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.NextCodeInGroupAsync(KolGuid, startCode, endCode, token, tranName);
        }

        /// <summary>
        /// A null moein is still passed to the database repository. The cache is updated only when
        /// moein is not null and the save had no error, and updateAccount does not affect caching
        /// here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    if (IsDisposed)
                        throw new ObjectDisposedException(GetType().Name);
                    ret.AddReturnedValue(await dbRepository.SaveAsync(moein, updateAccount, tryCount, token, tranName));
                    if (moein != null && !ret.HasError) await TimingCache.UpdateTimeAsync(moein.Guid, moein, tranName);
                }
                catch (Exception ex)
                {
                    // Logs the IsDisposed state with the exception, then returns the exception in
                    // ret; no exception type is rethrown here.
                    Log.Error(ex, $"IsDisposed:{IsDisposed}");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// A second call returns at once. The reference is cleared before base.Dispose runs, and
        /// any exception is logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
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
        /// WebMoein items are saved through the database repository without a disposed check and
        /// without touching the cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebMoein> items, CancellationToken token, string tranName)
        {
            return dbRepository.SaveRangeAsync(items, token, tranName);
        }
        #endregion
    }
}
