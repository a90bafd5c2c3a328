/*
 * Holds one facility (name, price, status) within a cache context and reads or saves it through
 * that context's cache repository. SaveAsync runs its saves one at a time behind a static
 * semaphore. It opens its own transaction only when the caller passes no transaction name, checks
 * the name, then hands the entity to the repository. Errors and cancellations are collected into
 * the returned ReturnedSaveFuncInfo instead of being thrown. The transaction outcome is settled in
 * the finally block from ret.HasError.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Entities.Interfaces.Accounting;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Interfaces;
using Serilog;

namespace EntityCache.Business.Accounting.Bill
{
    public class FacilitiesBusiness : IFacilities, IHasJustGuid
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        /// <summary>
        /// Static, so every FacilitiesBusiness instance shares it and only one SaveAsync runs its
        /// guarded body at a time, across all contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public string ContextGuid { get; set; }
        public bool IsChecked { get; set; }

        public FacilitiesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<FacilitiesBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Facilities.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<FacilitiesBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Facilities.GetAllAsync(status, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            // With an empty name this call owns the transaction: it makes a fresh Guid string as
            // the name, begins it and settles it in finally. With a caller's name, the caller
            // stays responsible for settling it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "FacilitiesBusiness/SaveAsync", 60_000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // This is set even when no transaction was begun here; finally also checks
                    // autoTran, so only a self-started transaction is settled. A cancellation
                    // returned before this line skips settling entirely.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await CheckValidationAsync());
                    if (ret.HasError)
                        return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Facilities.SaveAsync(this,1, token, tranName));
                }
            }
            catch (OperationCanceledException ex2)
            {
                ret.AddReturnedValue(ex2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The outcome passed is ret.HasError, so a validation error, a repository error or
                // a caught exception all reach TransactionDestiny as a failure.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        private Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Null and "" both fail; a name made only of spaces passes.
                if (string.IsNullOrEmpty(Name))
                {
                    ret.AddError("نام وارد شده معتبر نمی باشد", "");
                    return Task.FromResult(ret);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return Task.FromResult(ret);
        }

    }
}
