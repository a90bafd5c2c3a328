/*
 * Cache repository for Reception entities. It keeps single-item reads in the base class's
 * TimingCache and forwards other work to an IReceptionRepository after a disposal check. GetAsync
 * serves a non-null cached entry, or otherwise loads the entity from the database and hands it to
 * the timing cache. SaveAsync simply awaits the base class save. NextId2Async replaces a database
 * result of 1 with the next number after the last saved Reception id in user information, unless
 * the cache source is Service. Dispose clears the held repository before the base disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using EntityCache.Business;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Mapping;
using PacketParser.Filters;
using EntityCache.Core;

namespace EntityCache.Cache.Repository
{
    public class ReceptionCacheRepository : CacheEntityRepository<ReceptionBusiness, ReceptionReportBusiness>,
        IReceptionRepository
    {
        /// <summary>
        /// This is protected so subclasses can use the database repository; Dispose sets it to
        /// null.
        /// </summary>
        protected IReceptionRepository DbRepository { get; set; }
        /// <summary>
        /// Each instance uses the shared ReceptionMapper.Instance.
        /// </summary>
        public override IItemAsyncMapper<ReceptionBusiness, ReceptionBusiness> Mapper => ReceptionMapper.Instance;

        public ReceptionCacheRepository(IReceptionRepository dbRepository, int CachingTimeSeconds) : base(dbRepository,
            CachingTimeSeconds)
        {
            // The base constructor has already run, so this reads the state it left.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            DbRepository = dbRepository;
        }

        public Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filters, CancellationToken token,
            string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Report lists are always fetched from the database repository.
            return DbRepository.GetAllAsync(filters, token, tranName);
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item,
            short tryCount, CancellationToken token, string tranName)
        {
            // The override only awaits the base class save, so no other cache is reset here.
            return await base.SaveAsync(item, tryCount, token, tranName);
        }


        public async Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system,
            CancellationToken token, string tranName)
        {
            try
            {
                // The check is inside the try, so the disposal exception is logged below before it
                // is rethrown.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // A cached null counts as a miss and leads to a database load.
                if (TimingCache.TryGetValue(guid, out var ret) && ret != null)
                    return ret;

                // On a miss the entity is read with the given order and system arguments.
                ret = await DbRepository.GetAsync(guid, order, system, token, tranName);
                // The loaded value is given to the timing cache under the same guid the lookup
                // uses.
                await TimingCache.UpdateTimeAsync(guid, ret, tranName);

                return ret;
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            var Id2 = 1;
            // The monitor stays open until the method ends and covers the whole id lookup.
            using var monitor = new JaegerMonitor();
            try
            {
                Id2 = await DbRepository.NextId2Async(token, tranName);
                // Example: the database returns 1 and LastReceptionId2 is 7, so Id2 becomes 8. A
                // null user information or LastSaved gives 1. A Service source keeps the database
                // value.
                if (Id2 == 1 && ClsCache.GetCache(ContextGuid).Source != ENSource.Service)
                {
                    var info = await UserInformationBusiness.GetAsync(ContextGuid, "");
                    Id2 = (info?.LastSaved?.LastReceptionId2 ?? 0) + 1;
                }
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

            return Id2;
        }

        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return DbRepository.Id2ToGuidAsync(id2, token, tranName);
        }

        public Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system,
            CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // This always reads from the database and does not store the result in the timing
            // cache.
            return DbRepository.GetAsync(guid, order, system, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token,
            string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Both guid lists are passed through unchanged.
            return DbRepository.SetReceptionTypeBySellAsync(lst1, lst2, token, tranName);
        }

        public Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetNotTransferedAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token,
            string tranName)
        {
            return DbRepository.UpdateTransferDateAsync(filter, token, tranName);
        }

        /// <summary>
        /// Forwarded with no disposal check.
        /// </summary>
        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName) => DbRepository.GetAllExistingSourceAsync(token, tranName);

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token,
            string tranName)
        {
            return DbRepository.UpdateCustomerFullNameAsync(tafsilGuid, name, token, tranName);
        }


        public override void Dispose()
        {
            try
            {
                // If already disposed this returns immediately, so the base disposal does not run
                // again.
                if (IsDisposed)
                {
                    return;
                }

                // The reference is cleared before the base class releases its own resources.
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
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A null guid is forwarded unchanged; this class does not interpret it.
            return DbRepository.UpdateDateMoaserAsync(guid, token, tranName);
        }
    }
}
