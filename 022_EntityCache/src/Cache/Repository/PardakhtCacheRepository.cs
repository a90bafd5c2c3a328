/*
 * Cache repository for Pardakht entities that wraps an IPardakhtRepository, adds disposal checks,
 * and forwards calls to it. Its only logic of its own is in NextId2Async, which replaces a
 * database result of 1 with one more than the last saved Pardakht id from user information, unless
 * the cache source is Service. Dispose clears the held repository before handing off to the base
 * class. SaveAsync forwards to the database and does not touch any cache.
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
using PacketParser.Filters;
using PacketParser.Mapping;
using EntityCache.Core;

namespace EntityCache.Cache.Repository
{
    public class PardakhtCacheRepository : CacheEntityRepository<PardakhtBusiness, PardakhtReportBusiness>,
        IPardakhtRepository
    {
        /// <summary>
        /// This is the same repository given to the base constructor, typed as IPardakhtRepository
        /// for its extra methods; Dispose sets it to null.
        /// </summary>
        private IPardakhtRepository DbRepository { get; set; }

        public PardakhtCacheRepository(IPardakhtRepository dbRepository, int CachingTimeSeconds) : base(dbRepository,
            CachingTimeSeconds)
        {
            // The base constructor has already run, so this reads the disposed state it left.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            DbRepository = dbRepository;
        }

        public Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token,
            string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Report lists are forwarded to the database repository without any cache lookup.
            return DbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return DbRepository.Id2ToGuidAsync(id2, token, tranName);
        }

        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The monitor is disposed when the method returns or throws, so it spans the whole id
            // lookup.
            using var monitor = new JaegerMonitor();
            var Id2 = 1;
            try
            {
                // Whatever the database repository returns is kept unless the fallback below
                // applies.
                Id2 = await DbRepository.NextId2Async(token, tranName);
                // Example: the database gives 1 and LastPardakhtId2 in user information is 9, so
                // Id2 becomes 10. A null user information or LastSaved gives 0 + 1 = 1. A Service
                // source keeps the database value.
                if (Id2 == 1 && ClsCache.GetCache(ContextGuid).Source != ENSource.Service)
                {
                    var info = await UserInformationBusiness.GetAsync(ContextGuid, "");
                    Id2 = (info?.LastSaved?.LastPardakhtId2 ?? 0) + 1;
                }
            }
            catch (ThreadAbortException)
            {
                // This comes before the general handler so it is rethrown without logging.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged with an empty message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }

            return Id2;
        }

        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The cast picks IEntityRepository's GetAsync, so the read goes to the database
            // repository instead of through this object's cache.
            return ((IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>)DbRepository).GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Each instance uses the shared PardakhtMapper.Instance.
        /// </summary>
        public override IItemAsyncMapper<PardakhtBusiness, PardakhtBusiness> Mapper => PardakhtMapper.Instance;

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
        /// Releases used resources
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // A repeat call returns immediately, so the base disposal is not run a second
                // time.
                if (IsDisposed)
                {
                    return;
                }

                // The held reference is cleared first and the base class then releases its own
                // resources.
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount,
            CancellationToken token, string tranName)
        {
            // This forwards directly to the database repository; no cache is reset after the save.
            return DbRepository.SaveAsync(item, system, tryCount, token, tranName);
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
    }
}
