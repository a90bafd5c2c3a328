/*
 * Saves a web delivery through a subclass-supplied repository while holding a per-type semaphore,
 * and then drops the delivery's entry from the payment cache repository under the same transaction
 * name. Errors and cancellation are collected into the returned ReturnedSaveFuncInfo rather than
 * thrown. The finally block passes an owned transaction and the collected error flag to
 * ClsCache.TransactionDestiny, then releases the semaphore.
 */
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Core
{
    public abstract class BaseBusiness<T> : Serializable<T>, IHasContext, IEditableDelivery, IHasChangeStatus
    {
        /// <summary>
        /// One semaphore per closed generic type; the initial count of 1 serializes saves of the
        /// same T, while saves of different T proceed independently.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 20);
        public virtual EntityChangeSt ChangeStatus { get; set; }
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // An empty tranName makes this call generate, begin and resolve its own transaction; a
            // given name joins the caller's transaction and leaves its outcome to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            // Last step reached; a cancellation is tagged with it, e.g. "#Line_3" when cancelled
            // while beginning the transaction.
            int line = 0;
            bool semaphoreHasBeenTaken = false;
            try
            {

                await _semaphore.WaitAsync();
                semaphoreHasBeenTaken = true;


                var repo = GetRepository();
                line = 1;
                if (repo == null)
                    throw new NullReferenceException("repo is null!!");

                line = 2;
                if (autoTran)
                {
                    line = 3;
                    ret.AddReturnedValue(await DatabaseManager.BeginTransactionAsync(tranName, memberName: $"BaseBusiness_{repo.GetType()}"));
                }


                line = 4;
                ret.AddReturnedValue
                (await GetRepository().SetDeliveryAsync(del, token, tryCount, tranName));

                // Runs only after the repository save has returned; a failure here is caught below
                // and sets ret.HasError, which then reaches TransactionDestiny in finally.
                await ((EntityCache.Cache.Repository.PardakhtCacheRepository)ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht).ClearCachedItemAsync(del.Guid, default, tranName);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, $"#Line_{line}");
            }
            catch (Exception ex)
            {
                // The null-conditional keeps the log call itself from throwing when the repository
                // was null.
                Log.Error(ex, "RepositoryType:" + GetRepository()?.GetType().ToString());
                ret.AddReturnedValue(ex);
            }
            finally
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                        ret.HasError));

                // Released only when WaitAsync completed, so an exception thrown before the wait
                // finished does not add a slot that was never taken.
                if (semaphoreHasBeenTaken)
                    _semaphore.Release();

            }

            return ret;
        }
        public abstract IEditableDelivery GetRepository();

        public abstract string ContextGuid { get; set; }
        public abstract IDatabaseManager DatabaseManager { get; }
    }
}
