/*
 * Caches Kol entities by Guid in front of a database repository, extending SyncCacheRepository.
 * Get reads from the TimingCache first. On a miss it falls back to the base class's DbRepository
 * and caches what it finds. SaveRangeAsync writes the list to the database first, then caches each
 * item only if the save reported no error. The other queries and the single save pass straight
 * through without touching the cache, and Dispose drops the typed reference before disposing the
 * base, rethrowing any logged exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class KolCacheRepository : SyncCacheRepository<KolBusiness>, IKolRepository
    {
        /// <summary>
        /// This typed reference serves the Kol-specific methods. Get uses the base DbRepository
        /// property instead.
        /// </summary>
        private IKolRepository dbRepository;
        
        public override bool HasStatus => true;
        
        public override bool HasModified => true;
        
        protected override TimingCache<Guid, KolBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<KolBusiness, KolBusiness> Mapper => KolMapper.Instance;

        public KolCacheRepository(IKolRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            this.dbRepository = dbRepository;
            // The cache is built after the base constructor because it depends on ContextGuid and
            // Mapper.
            TimingCache = new TimingCache<Guid, KolBusiness>(ContextGuid, Mapper, CachingTime);
        }
        
        public Task<KolBusiness> GetAsync(int codeKol, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.GetAsync(codeKol, token, tranName);
        }

        public Task<int> CountChilderenNotZeroAsync(Guid guid, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.CountChilderenNotZeroAsync(guid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, short tryCount, CancellationToken token,
            string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null or empty list returns an empty result without starting the monitor or calling
            // the database.
            if (lstHesabsListKol == null || !lstHesabsListKol.Any())
                return new ReturnedSaveFuncInfo();
            // The monitor is named after this method, and the using block disposes it on every
            // return path, including the early error return.
            using (var monitor = new JaegerMonitor(nameof(SaveRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The database save runs first and the cache is filled afterward, only when
                    // the returned save result reports no failure.
                    ret.AddReturnedValue(await dbRepository.SaveRangeAsync(lstHesabsListKol, updateAccount, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // Each item is cached under its own Guid, one await at a time. A three-item
                    // list therefore makes three sequential UpdateTimeAsync calls.
                    foreach (var x in lstHesabsListKol)
                        await TimingCache.UpdateTimeAsync(x.Guid, x, tranName);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e, "");
                }

                return ret;
            }
        }

        public Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, Guid? groupGuid, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.GetAllAsync(search, token, status, groupGuid, tranName);
        }

        public Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.NextCodeInGroupAsync(groupGuid, startCode, endCode, token, tranName);
        }

        /// <summary>
        /// The single-item save neither adds the saved entity to the TimingCache nor checks
        /// IsDisposed.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount, CancellationToken token,
            string tranName)
        {
            return dbRepository.SaveAsync(kol, updateAccount, tryCount, token, tranName);
        }

        public Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.GetAllBetweenCodesAsync(code1, code2, token, tranName);
        }

        /// <summary>
        /// The bytes are produced by the database repository and returned without caching.
        /// </summary>
        public Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.GetGardeshHesabAsync(guid, token, tranName);
        }


        /// <summary>
        /// Returns early once IsDisposed is true. Errors are logged and rethrown to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public override KolBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The value of i records the last step reached and goes into the error log. For
            // example, a failure inside DbRepository.Get logs Line:4.
            int i = 0;
            try
            {
                i = 1;
                // An empty Guid returns null without consulting either the cache or the database.
                if (guid == Guid.Empty)
                    return null;

                i = 2;
                // The bool result is ignored, and a miss simply leaves ret null.
                TimingCache.TryGetValue(guid, out var ret);

                i = 3;
                if (ret == null)
                {
                    i = 4;
                    // This uses the base class's DbRepository property rather than the
                    // dbRepository field.
                    ret = DbRepository.Get(guid, token, tranName);
                    i = 5;
                    if (ret != null)
                        TimingCache.UpdateTimeAsync(ret.Guid, ret, tranName);
                    i = 7;
                }

                i = 8;
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The log records the step reached, whether the cache exists and the disposed
                // flag, and the exception is then rethrown.
                Log.Error(e, $"Line:{i}//TimingCache is null:{TimingCache == null}//isDisposed:{IsDisposed}");
                throw;
            }
        }

        /// <summary>
        /// This overload takes WebKol items and saves them through the database repository only,
        /// with no disposed check and no cache update.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebKol> items, CancellationToken token, string tranName)
        {
            return dbRepository.SaveRangeAsync(items, token, tranName);
        }
    }
}
