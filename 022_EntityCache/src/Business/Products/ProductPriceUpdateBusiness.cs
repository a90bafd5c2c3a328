/*
 * Holds one product's regular price entry with its date and status, and saves it through the
 * repository of the cache for its ContextGuid. InsertBatchAsync and SaveAsync follow one
 * transaction pattern. With no tranName they start their own transaction and pass the error flag
 * to ClsCache.TransactionDestiny at the end. With a tranName supplied, starting and ending the
 * transaction is left to the caller. SaveAsync also allows one save at a time through a static
 * semaphore, and GetAllAsync only forwards to the repository's model query.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using System.Threading.Tasks;
using System.Collections;

namespace EntityCache.Business.Products
{
    public class ProductPriceUpdateBusiness : IProductPriceUpdate
    {
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal RegularPrice { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on every read, so it always follows the current DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        public ProductPriceUpdateBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Does not throw: exceptions are logged and collected in the returned
        /// ReturnedSaveFuncInfo. The repository insert runs even if starting the transaction
        /// reported an error, and the finally block still passes that error flag on.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertBatchAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = String.IsNullOrEmpty(tranName);
            if(autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceUpdate.InsertBatchAsync(token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Static, so only one save runs at a time across every instance in the process. An initial
        /// count of 1 and a maximum of 1 make it a mutex.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            bool autoTran = String.IsNullOrEmpty(tranName);
            if(autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // awaitOnSemaphore, a label, 60000 and the token go to GaurdAsync. The using block
                // keeps the transaction start and the repository save inside the guarded section.
                using (SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductPriceUpdateBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    }
                    // Set even when the transaction start reported an error, so the finally block
                    // still calls TransactionDestiny for it. A cancellation return, or an
                    // exception before this point, skips that call.
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                    {
                        return ret; // Database Couldn't Lock
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.ProductPriceUpdate.SaveAsync(this, 1, token, tranName));
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// No transaction or semaphore handling here; tranName goes straight to the repository.
        /// </summary>
        public static Task<IEnumerable<ProductPriceUpdateModel>> GetAllAsync(string contextGuid, Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceUpdate.GetAllModelAsync( productGuid, token, tranName);
        }

    }
}
