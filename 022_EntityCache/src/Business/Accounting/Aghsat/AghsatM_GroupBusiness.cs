using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;
using Serilog;

namespace EntityCache.Business.Accounting.Aghsat
{
    public  class AghsatM_GroupBusiness : PacketParser.Entities.Serializable<AghsatM_GroupBusiness>, IAghsatM_Group
    {

        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
        public decimal Sum { get; set; } = 0;
        public int Count { get; set; } = 0;
        public DateTime Modified { get; set; }
 
        public string ContextGuid { get; set; } = null;
        public AghsatM_GroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<AghsatM_GroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Yields a null task, not a faulted one, when the cache has no AghsatMGroupRepository.
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMGroupRepository?.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// status defaults to true; it is passed to the repository unchanged.
        /// </summary>
        public static async Task<IEnumerable<AghsatM_GroupBusiness>> GetAllAsync(string contextGuid, bool? status=true, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Sorts by Sum, largest first. If the repository is absent or fetching fails, the
                // exception is logged and null is returned instead of an empty list.
                return (await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMGroupRepository?.GetAllAsync(status, token, tranName))
                        .OrderByDescending(p => p.Sum);
            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }

        }
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region SaveAsync

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns its transaction; a non-empty one joins the
            // caller's transaction, which the caller must end.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), PacketParser.Entities.ReturnedState.Success);
                // Set even when a caller-supplied tranName skips BeginTransaction, but the finally
                // block also checks autoTran, so only transactions opened here are ever ended
                // here.
                transactionHasBeenCreated = true;

                // One lock shared by every instance, so only one group save runs at a time across
                // the process; awaitOnSemaphore is passed through to the guard.
                using var _ = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(AghsatM_GroupBusiness)}/{nameof(SaveAsync)}",
                    cancellations: token);

                // Cancellation is checked after the lock is taken, so a cancelled save returns an
                // error without touching the repository.
                if (_.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMGroupRepository.SaveAsync(this, tryCount, token, tranName), PacketParser.Entities.ReturnedState.Success);

            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            finally
            {

                // Ends only a transaction this method opened; ret.HasError decides its outcome, so
                // any error recorded above, including cancellation, affects it.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), PacketParser.Entities.ReturnedState.Success);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), PacketParser.Entities.ReturnedState.Success);

                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMGroupRepository.RemoveAsync(Guid,
                        tryCount, token, tranName), PacketParser.Entities.ReturnedState.Success);
            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            finally
            {

                // Unlike SaveAsync, this runs even if BeginTransactionAsync threw, and no lock is
                // taken before removing.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), PacketParser.Entities.ReturnedState.Success);

            }

            return ret;
        }
        #endregion

    }
}
