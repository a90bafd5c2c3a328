/*
 * Wraps an IPardakhtRepository in the shared cache base class and forwards most queries and
 * updates directly to that database repository. Several methods check IsDisposed first, because
 * Dispose clears the held repository to null. NextId2Async replaces a database answer of 1 with
 * the number after the last Pardakht id saved in user information, except when the cache source is
 * InforTahvildarKhane. SaveAsync writes to the database and, only on success, resets three caches
 * in the context's cache registry.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Enums.Accounting.VoucherAccDoc;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Responses.Health.HealthServices;
using Serilog;
using System;
using System.Collections.Generic;
using PacketParser.Filters;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class PardakhtCacheRepository : CacheEntityRepository<PardakhtBusiness, PardakhtReportBusiness>, IPardakhtRepository, IEditableDelivery
    {
        /// <summary>
        /// This is the same object passed to the base constructor, kept with the
        /// IPardakhtRepository type so that interface's own methods can be called; Dispose sets it
        /// to null.
        /// </summary>
        private IPardakhtRepository DbRepository { get; set; }
        /// <summary>
        /// The base class's mapper is overridden with the shared PardakhtMapper.Instance.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBusiness, PardakhtBusiness> Mapper => PardakhtMapper.Instance;

        public PardakhtCacheRepository(IPardakhtRepository dbRepository, int CachingTimeSeconds)
            : base(dbRepository, CachingTimeSeconds)
        {
            // The base constructor has already run at this point, so this reads the disposed state
            // it left.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            DbRepository = dbRepository;
        }

        public Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // There is no cache lookup here, so report lists always come from the database
            // repository.
            return DbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return DbRepository.Id2ToGuidAsync(id2, token, tranName);
        }
        public async Task<int> NextId2Async(int? statusId, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The using declaration keeps the monitor alive until the method ends, so it covers
            // the database call and any fallback.
            using var monitor = new PacketParser.Entities.JaegerMonitor("NextId2Async");
            try
            {
                var ret = await DbRepository.NextId2Async(statusId, token, tranName);
                // Example: the database returns 1 and the user's LastSaved.LastPardakhtId2 is 41,
                // so the result is 42. If the user information or LastSaved is null, the result is
                // 0 + 1 = 1. When the source is InforTahvildarKhane, the database value is kept as
                // it is.
                if (ret == 1 && ClsCache.GetCache(ContextGuid).Source != ENSource.InforTahvildarKhane)
                    ret = ((await UserInformationBusiness.GetAsync(ContextGuid))?.LastSaved?.LastPardakhtId2 ?? 0) + 1;
                return ret;
            }
            catch (ThreadAbortException)
            {
                // This is caught before the general handler so it is rethrown without being
                // logged.
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown unchanged, so callers
                // still receive the original exception.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The cast selects the GetAsync declared by IEntityRepository and calls it on the
            // database repository, so the read does not go through this object's cache.
            return ((IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>)DbRepository).GetAsync(guid, token, tranName);
        }

        public Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetNotTransferedAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateTransferDateAsync(filter, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                // If the object is already disposed, this returns at once and the base disposal
                // does not run again.
                if (IsDisposed)
                    return;

                DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and then rethrown to the caller.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount, CancellationToken token, string tranName)
        {
            // The item is written through the database repository; this method does not add it to
            // any cache.
            var result = await DbRepository.SaveAsync(item, system, tryCount, token, tranName);
            // On a failed save the caches are left untouched and the failing result is returned as
            // it is.
            if (!result.HasError)
            {
                // ResetCache is called on both view-check caches and on the Pardakht cache
                // registered for this context, so none of them keeps entries from before this
                // save.
                ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.ResetCache();
                ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.ResetCache();
                ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.ResetCache();
            }
            return result;
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateCustomerFullNameAsync(tafsilGuid, name, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateDateMoaserAsync(guid, token, tranName);
        }

        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllExistingSourceAsync(token, tranName);
        }
    }
}
