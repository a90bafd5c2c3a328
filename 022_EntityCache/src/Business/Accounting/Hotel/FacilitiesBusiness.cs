/*
 * Represents a hotel facility with a name, price and status, and loads and saves it through the
 * cache repository of its context. SaveAsync holds a process-wide guard and opens a transaction
 * only when the caller gives no transaction name. It then validates the facility, writes it, and
 * hands the error state to ClsCache.TransactionDestiny.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Hotel
{
    public class FacilitiesBusiness : IFacilities, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// The field is static with one slot, so saves from all instances and contexts in this
        /// process share one guard and enter it one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public System.Guid Guid { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// New facilities start with Status true.
        /// </summary>
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        /// <summary>
        /// Modified is set to local time when the object is built, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool IsChecked { get; set; }

        public FacilitiesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<FacilitiesBusiness> GetAsync(string contextGuid, System.Guid guid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Facilities.GetAsync(guid, default, tranName);

        /// <summary>
        /// A null status is passed through to the repository unchanged.
        /// </summary>
        public static Task<IEnumerable<FacilitiesBusiness>> GetAllAsync(string contextGuid, bool? status = true, string tranName = "")
            => ((IRepository<FacilitiesBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Facilities).GetAllAsync(status, default, tranName);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // An empty or null tranName means this call owns the transaction. Otherwise the
            // caller's transaction is used, and this method neither begins nor ends it.
            bool autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran) tranName = $@"{Guid.NewGuid()}";
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "FacilitiesBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        // Returning here skips the finally step, because transactionHasBeenCreated
                        // is still false.
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync());
                    if (ret.HasError)
                    {
                        // The finally block still runs, so an owned transaction is ended with
                        // HasError true.
                        return ret;
                    }
                    //save object
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.Facilities.SaveAsync(this, 0, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only an owned transaction that was reached is ended here, with its outcome taken
                // from ret.HasError.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        private Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Only null or empty names fail; a whitespace-only name passes.
                if (string.IsNullOrEmpty(this.Name))
                    ret.AddError("نام وارد شده معتبر نمی باشد");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            // The check is synchronous and is wrapped in a completed task.
            return Task.FromResult(ret);
        }
    }
}
