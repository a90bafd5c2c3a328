/*
 * Holds one product price change and saves it through the per-context cache returned by
 * ClsCache.GetCache. Both write methods follow the same transaction rule. With no tranName they
 * open their own transaction under a new Guid name and settle it in finally through
 * ClsCache.TransactionDestiny, passing whether any error was collected; with a tranName from the
 * caller they only join it and leave ending it to the caller. Errors are logged and gathered into
 * the returned ReturnedSaveFuncInfo instead of being thrown, and SaveAsync also goes through a
 * static semaphore.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class ProductPriceUpdateBusiness : IProductPriceUpdate, IHasContext
    {
        #region IProductPriceUpdate

        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal RegularPrice { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        #endregion IProductPriceUpdate

        #region IHasModified
        public DateTime Modified { get; set; }
        #endregion IHasModified

        ///<inheritdoc/>
        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// The semaphore is static with a count of 1, so one instance is shared by every object and
        /// every context of this class.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// فقط برای استفاده های بسیار خاص استفاده شود
        /// </summary>
        public ProductPriceUpdateBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// در دیتابیس ذخیره می شود
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertBatchAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // A null or empty tranName means this call owns the transaction; otherwise it runs
            // inside the caller's transaction.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    // Any error returned from BeginTransactionAsync is recorded in ret. The insert
                    // below is skipped if the begin failed.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                }
                // Only the token and the transaction name go to the repository; which rows get
                // inserted is decided there.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceUpdate.InsertBatchAsync(token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even after the early return above, so a failed begin is still passed to
                // TransactionDestiny with HasError set.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }

        /// <summary>
        /// در دیتابیس ذخیره می شود
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard waits up to 60000 and is disposed when the using block ends. That
                // happens before the finally block, so the guard is released before the
                // transaction is settled.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(ProductPriceUpdateBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    // A cancelled token returns before any transaction begins, and the flag stays
                    // false, so finally settles nothing.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    }
                    // Set even when the begin call reported an error, so finally still calls
                    // TransactionDestiny for it. Only the cancellation path above leaves it false.
                    transactionHasBeenCreated = true;

                    if (ret.HasError)
                    {
                        return ret;
                    }
                    // Passes this instance to the repository, inside the transaction named
                    // tranName.
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.ProductPriceUpdate.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// A read-only pass-through to the repository for one product. It neither opens nor settles
        /// a transaction and only forwards tranName.
        /// </summary>
        public static Task<IEnumerable<ProductPriceUpdateModel>> GetAllAsync(string contextGuid, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceUpdate.GetAllModelAsync(productGuid, token, tranName);
        }
    }
}
