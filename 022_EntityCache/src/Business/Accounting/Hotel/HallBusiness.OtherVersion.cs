/*
 * Stores and validates a hall record that belongs to one cache context, named by ContextGuid. The
 * static lookups read halls through that context's cache repository. SaveAsync holds a
 * process-wide semaphore, begins its own transaction when the caller gives none, validates, and
 * then saves through the repository. The transaction is finished afterwards with the error state
 * of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Business.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using EntityCache.Core;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using GeneralEntities;

namespace EntityCache.Business.Accounting.Hotel
{
    public class HallBusiness : IHall
    {
        /// <summary>
        /// Static, so only one save runs at a time across all instances and all contexts.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public Guid Guid { get; set; }
        public string Title { get; set; }
        public Guid? MasterGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }

        public HallBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Lookups go through the cache of the given context. GetAllAsync returns only active halls
        /// unless status is overridden.
        /// </summary>
        public static Task<HallBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Hall.GetAsync(guid, token, tranName);

        public static Task<IEnumerable<HallBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
                   => ((IRepository<HallBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Hall).GetAllAsync(status, token, tranName);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction. It generates a name, begins
            // the transaction, and finishes it in finally. A supplied name leaves finishing to the
            // caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;

            try
            {
                // 1_000*60 evaluates to 60,000.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "HallBusiness/SaveAsync", 1_000*60, token).ConfigureAwait(false))
                {
                    // Returning here happens before any transaction is begun, so finally has
                    // nothing to finish.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.End);

                    // Set only after BeginTransactionAsync returns, so a throw there skips
                    // TransactionDestiny.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await CheckValidationAsync(), ReturnedState.End);

                    // Returning still runs finally, which passes HasError true to
                    // TransactionDestiny.
                    if (ret.HasError)
                        return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Hall.SaveAsync(this, 1, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(Title))
                    ret.AddError("عنوان وارد شده معتبر نمی باشد");

                // Only active halls are compared. For example, two active halls titled "A" under
                // the same MasterGuid clash, but an inactive "A" does not.
                var halls = await GetAllAsync(ContextGuid).ConfigureAwait(false);
                if (halls.Any(q => q.Guid != Guid && q.MasterGuid == MasterGuid && q.Title == Title))
                    ret.AddError("سالن تکراری می باشد ");
            }
            catch (Exception e)
            {
                // Errors are logged and folded into the result instead of being rethrown.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
    }
}
