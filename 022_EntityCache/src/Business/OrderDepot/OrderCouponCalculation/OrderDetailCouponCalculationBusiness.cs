/*
 * Holds one coupon-calculation row of an order detail and saves batches of such rows. SaveAsync
 * takes a process-wide lock and opens a transaction unless the caller names one. It then fetches
 * the next referenced id from the context's repository, stamps that id on every row, and saves the
 * rows through the same repository under that transaction name. Failures are logged and folded
 * into the returned result, and that result then settles the transaction's outcome.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog.Core;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

// ReSharper disable once CheckNamespace
namespace EntityCache.Business.OrderDepot.OrderCouponCalculation
{
    #region class
    /// <summary>
    /// This Class has been Generated Automatically by Interpretation Of [OrderDetailCouponCalculation] Table
    /// </summary>
    public class OrderDetailCouponCalculationBusiness : PacketParser.Entities.Interfaces.Accounting.Order.IOrderDetailCouponCalculation
    {
        ///<inheritdoc/>
        public Guid Guid { get; set; }
        
        ///<inheritdoc/>
        public Guid ProductGuid { get; set; }

        ///<inheritdoc/>
        public decimal Quantity { get; set; }
        
        ///<inheritdoc/>
        public decimal Price { get; set; }
        
        ///<inheritdoc/>
        public decimal Discount { get; set; }
        
        ///<inheritdoc/>
        public decimal RowSum { get; set; }
        
        ///<inheritdoc/>
        public Guid? DicountCouponDetailGuid { get; set; }
        
        ///<inheritdoc/>
        public int RefrencedId { get; set; }
        
        ///<inheritdoc/>
        public DateTime Modified { get; set; }
        
        ///<inheritdoc/>
        public bool Status { get; set; }

        ///<inheritdoc/>
        public string ContextGuid { get; set; }


        /// <summary>
        /// This Constructor has been Injected by <see cref="ContextCache"/>
        /// </summary>
        public  OrderDetailCouponCalculationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// This method has been Generated to save <see cref="IEnumerable{T}"/> EndToEnd List To Its Related Repository
        /// <para>This Method uses Transaction &amp; RollBack options</para>
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> lst, CancellationToken token = default,string tranName="")
        {
            using var p = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            // An empty tranName means this method owns the transaction: it begins it here and
            // settles it in finally. A caller-supplied name leaves both steps to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
               tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            // The static semaphore admits one save at a time across every context, so fetching the
            // next id and saving rows with it cannot interleave with another save. Disposing gd at
            // the end of the method releases it.
            using var gd = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "OrderDetailCouponCalculationBusiness/SaveAsync",60000, token).ConfigureAwait(false);
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                transactionHasBeenCreated = true;
                var tmpVari = await GetNextRefrencedAsync(contextGuid, token, tranName).ConfigureAwait(false);
                tmpVari.throwExceptionIfError();
                // A non-positive id is treated as a failure and thrown, so the catch block logs it
                // and records it in ret.
                if (tmpVari.value <= 0)
                    throw new ArgumentException($"RefrenecdId from StimulQuery is {tmpVari.value}");
                ret.AddReturnedValue(tmpVari);

                ret.value = tmpVari.value;

                if (ret.HasError)
                    return ret;
                // Every row in the batch shares one id. For example, if the repository returns 42,
                // all rows get RefrencedId 42 and ret.value is 42.
                foreach (var item in lst)
                    item.RefrencedId = tmpVari.value;
                // An empty batch still returns the fetched id, and an owned transaction is settled
                // without error.
                if (lst?.Any() != true)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.SaveRangeAsync(lst, token, tranName).ConfigureAwait(false));
            }
            catch (Exception el)
            {
                WebErrorLog.Instance.StartLog(el);
                ret.AddReturnedValue(el);
            }
            finally
            {
                // Runs on early returns and on exceptions too. ret.HasError is passed so the
                // transaction's outcome reflects any error gathered above.
                if (autoTran && transactionHasBeenCreated)
                   ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError).ConfigureAwait(false));
            }
            return ret;
        }

        /// <summary>
        /// Delegates to the context's repository, inside the transaction named by tranName.
        /// </summary>
        static Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrencedAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.GetNextRefrencedAsync(token,tranName);
        }

        /// <summary>
        /// Shared by all instances and contexts in the process; an initial and maximum count of 1
        /// makes it a mutual-exclusion lock.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

    }
    #endregion
}
