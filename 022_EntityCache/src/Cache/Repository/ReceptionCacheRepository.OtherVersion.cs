/*
 * Cache repository for Reception entities. It serves single reads from the base class's
 * TimingCache and forwards other queries and updates to an IReceptionRepository. GetAsync looks in
 * the timing cache first and, on a miss or a null entry, loads from the database and puts the
 * result back into the cache. SaveAsync uses the base class save and, on success, resets the two
 * view-check caches and the context's Reception cache. NextId2Async falls back to user information
 * when the database returns 1, unless the source is InforTahvildarKhane.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using PacketParser.Filters;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;
using Ninject;

namespace EntityCache.Cache.Repository
{
    public class ReceptionCacheRepository : CacheEntityRepository<ReceptionBusiness, ReceptionReportBusiness>, IReceptionRepository, IEditableDelivery
    {
        /// <summary>
        /// This is protected so subclasses can reach the database repository; Dispose sets it to
        /// null.
        /// </summary>
        protected IReceptionRepository DbRepository { get; set; }
        /// <summary>
        /// The base class's mapper is overridden with the shared ReceptionMapper.Instance.
        /// </summary>
        public override IItemAsyncMapper<ReceptionBusiness, ReceptionBusiness> Mapper => ReceptionMapper.Instance;
        public ReceptionCacheRepository(IReceptionRepository dbRepository, int CachingTimeSeconds)
            : base(dbRepository, CachingTimeSeconds)
        {
            // The base constructor has already run, so this reads the disposed state it left.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            DbRepository = dbRepository;
        }

        public Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filters, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Report lists come straight from the database repository.
            return DbRepository.GetAllAsync(filters, token, tranName);
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // The save goes through the base class, not directly through DbRepository.
            var result = await base.SaveAsync(item, tryCount, token, tranName);
            // Caches are reset only when the save reports no error; a failing result is returned
            // with the caches untouched.
            if (!result.HasError)
            {
                // ResetCache runs on both view-check caches and on the Reception cache registered
                // for this context.
                ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.ResetCache();
                ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.ResetCache();
                ClsCache.GetCache(ContextGuid).CacheRepository.IReception.ResetCache();
            }
            return result;
        }

        public async Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // This check sits inside the try, so an ObjectDisposedException is also logged by
                // the handler below before it is rethrown.
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // A cached null is treated as a miss, so a null entry leads to a fresh database
                // load.
                if (TimingCache.TryGetValue(guid, out ReceptionBusiness ret) && ret != null)
                    return ret;

                ret = await DbRepository.GetAsync(guid, order, system, token, tranName);
                // The loaded value is handed to the timing cache under the same guid the lookup
                // above uses.
                await TimingCache.UpdateTimeAsync(guid, ret, tranName);
                return ret;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<int> NextId2Async(int? statusId, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            int ret = 1;
            // The using declaration keeps the monitor open for the database call and any fallback.
            using var monitor = new PacketParser.Entities.JaegerMonitor("NextId2Async");
            try
            {
                ret = await DbRepository.NextId2Async(statusId, token, tranName);
                // Example: the database returns 1 and LastReceptionId2 is 15, so the result is 16.
                // A null user information or LastSaved gives 1. An InforTahvildarKhane source
                // keeps the database value.
                if (ret == 1 && ClsCache.GetCache(ContextGuid).Source != ENSource.InforTahvildarKhane)
                    ret = ((await UserInformationBusiness.GetAsync(ContextGuid))?.LastSaved?.LastReceptionId2 ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                // This comes before the general handler so it is rethrown without logging.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }
        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return DbRepository.Id2ToGuidAsync(id2, token, tranName);
        }

        public Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Unlike GetAsync, this always reads from the database and does not store the result
            // in the timing cache.
            return DbRepository.GetAsync(guid, order, system, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Both guid lists are passed unchanged to the database repository.
            return DbRepository.SetReceptionTypeBySellAsync(lst1, lst2, token, tranName);
        }

        public Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetNotTransferedAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateTransferDateAsync(filter, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateCustomerFullNameAsync(tafsilGuid, name, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                // If already disposed this returns at once, so the base disposal is not repeated.
                if (IsDisposed)
                    return;

                // The held reference is cleared before the base class disposes its own state.
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The nullable guid is forwarded as it is; this class does not give null any special
            // meaning.
            return DbRepository.UpdateDateMoaserAsync(guid, token, tranName);
        }

        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllExistingSourceAsync(token, tranName);
        }
    }
}
