/*
 * Saves a batch of coupon calculation rows for order details under one shared reference id.
 * SaveAsync holds a process-wide single-slot semaphore for the whole save. When no transaction
 * name is given, it opens its own transaction. It then asks the repository for the next reference
 * id, stamps that id on every row and saves the rows in one range call. Failures are logged and
 * folded into the returned result rather than thrown, and the result's value is the reference id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Critic;
using PacketParser.Entities.Interfaces.Accounting.Order;

namespace EntityCache.Business.OrderDepot
{
    public class OrderDetailCouponCalculationBusiness : IOrderDetailCouponCalculation
    {
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal RowSum { get; set; }
        public Guid? DicountCouponDetailGuid { get; set; }
        public int RefrencedId { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public OrderDetailCouponCalculationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Passing a tranName joins an existing transaction, which the caller must then finish. An
        /// empty tranName makes this method generate a GUID-named transaction and finalize it
        /// itself.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> lst, CancellationToken token = default, string tranName = "")
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            // The semaphore is static with one slot, so saves from every context in the process
            // run one at a time.
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "OrderDetailCouponCalculationBusiness/SaveAsync", 60000, token))
            {
                try
                {
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    // The flag is set only after BeginTransactionAsync returns. If beginning the
                    // transaction throws, the finally block skips finalization.
                    transactionHasBeenCreated = true;
                    var newRefrenced = await GetNextRefrencedAsync(contextGuid, token, tranName);
                    newRefrenced.throwExceptionIfError();
                    // A zero or negative id is turned into an exception, which the catch below
                    // records as an error in ret.
                    if (newRefrenced.value <= 0)
                    {
                        throw new ArgumentException($"RefrenecdId from StimulQuery is {newRefrenced.value}");
                    }
                    ret.AddReturnedValue(newRefrenced);
                    ret.value = newRefrenced.value;
                    // ret can already hold an error here from the begin-transaction result added
                    // earlier.
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    // Every row receives the same id, so three rows with a fetched id of 42 all
                    // get RefrencedId 42.
                    foreach(var o in lst)
                    {
                        o.RefrencedId = newRefrenced.value;
                    }
                    // An empty list still consumes a reference id and returns it as the value.
                    if (lst?.Any() != true)
                    {
                        return ret;
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.SaveRangeAsync(lst, 10, token, tranName));
                }
                catch (Exception e)
                {
                    // The exception is recorded in ret so callers see HasError instead of a thrown
                    // exception.
                    Log.Error(e,"");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // The finally block also runs after the early returns above. A self-opened
                    // transaction is therefore always handed to TransactionDestiny together with
                    // the final error state.
                    if(autoTran & transactionHasBeenCreated) { ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, ret.HasError, true)); }
                }
                return ret;
            }
        }
        private static async Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrencedAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.GetNextRefrencedAsync(token, tranName);
        }
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
