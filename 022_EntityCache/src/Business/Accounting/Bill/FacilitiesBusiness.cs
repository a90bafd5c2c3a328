/*
 * Facility entity with a name and price that reads through the per-context cache repository and
 * saves itself inside a transaction. SaveAsync takes a class-wide semaphore, opens a transaction
 * when the caller gives no name, runs CheckValidationAsync, and then hands itself to the
 * repository. The finally block settles only a transaction it opened, passing whether any error
 * was collected.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Bill
{
    public class FacilitiesBusiness : IFacilities, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Static, so only one save runs at a time across every FacilitiesBusiness instance in the
        /// process, whichever context it belongs to.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public bool Status { get; set; } = true;

        /// <summary>
        /// Stamped with the local time of construction, not the time of saving.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public decimal Price { get; set; }

        public string ContextGuid { get; set; }

        public bool IsChecked { get; set; }

        public FacilitiesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Get

        public static Task<FacilitiesBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Facilities.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<FacilitiesBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Facilities.GetAllAsync(status, token, tranName);
        }

        #endregion Get

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction: it makes a fresh name,
            // begins the transaction and settles it. A given name joins the caller's transaction
            // and leaves settling it to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // The guard waits up to 60000 ms and is disposed at the end of the try block,
                // before the finally settles the transaction.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "FacilitiesBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("", "", "SaveAsync");
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000, "SaveAsync"));
                // Only reached once BeginTransactionAsync returns, so a cancelled wait or a throw
                // there skips settling a transaction that never started.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await CheckValidationAsync());
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Facilities.SaveAsync(this, 1, token, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", "SaveAsync");
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true, "SaveAsync"));
            }

            return ret;
        }

        #region CheckValidation

        /// <summary>
        /// A synchronous check wrapped in a completed task. An empty or null Name is the only rule
        /// and adds an error, which makes SaveAsync return before the repository is called.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name))
                    ret.AddError("نام وارد شده معتبر نمی باشد");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return Task.FromResult(ret);
        }

        #endregion CheckValidation
    }
}
