/*
 * Saves a batch of per-row coupon calculations for one cache context. SaveAsync lets only one save
 * run at a time and reserves a single new referenced id. It stamps that id on every row, stores
 * the rows through the context's cache repository and returns the id. When no transaction name is
 * passed, it opens its own transaction and then ends it.
 */
using EntityCache.Cache;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot
{
    public class OrderDetailCouponCalculationBusiness : IOrderDetailCouponCalculation, IHasContext
    {
        #region instanse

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
        #endregion

        public OrderDetailCouponCalculationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Save

        /// <summary>
        /// Static with a count of one, so saves from every instance and every context in the
        /// process run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async static Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> lst, CancellationToken token = default, string tranName = "")
        {
            using (var j = new PacketParser.Entities.JaegerMonitor(methodName: "SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<int>();
                // An empty tranName means this method owns the transaction, which gets a new Guid
                // as its name; otherwise the caller's transaction is used and is left open.
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                bool transactionHasBeenCreated = false;

                #region Guard
                // The guard's disposable encloses the whole try/finally, so ending the transaction
                // in finally also happens while the lock is held.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "OrderDetailCouponCalculationBusiness/SaveAsync", token: token))
                #endregion

                    try
                    {
                        if (autoTran)
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                        // If BeginTransactionAsync throws, this flag stays false and finally does
                        // not try to end a transaction that never started.
                        transactionHasBeenCreated = true;

                        // The id is read inside the same transaction, and every row in lst gets
                        // it, so the batch shares one referenced id.
                        var tmpRefrencedId = await OrderDetailCouponCalculationBusiness.GetNextRefrencedAsync(contextGuid, token, tranName);
                        tmpRefrencedId.throwExceptionIfError();
                        // A zero or negative id throws here, the catch below records it as an
                        // error, and that error makes the owned transaction end as failed.
                        if (tmpRefrencedId.value <= 0)
                            throw new ArgumentException($"RefrenecdId from StimulQuery is {tmpRefrencedId.value}");
                        ret.AddReturnedValue(tmpRefrencedId);
                        ret.value = tmpRefrencedId.value;

                        // Also catches an error already recorded by BeginTransactionAsync.
                        if (ret.HasError)
                            return ret;

                        // A null lst counts as empty.
                        foreach (var o in lst ?? Enumerable.Empty<OrderDetailCouponCalculationBusiness>())
                            o.RefrencedId = tmpRefrencedId.value;

                        // With no rows, the reserved id is still returned and an owned transaction
                        // ends without error.
                        if (!(lst?.Any() ?? false))
                            return ret;

                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.SaveRangeAsync(lst, 10, token, tranName));

                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and stored in ret instead of being rethrown, so
                        // callers must check HasError.
                        Log.Error(ex, "");
                        ret.AddReturnedValue(ex);
                    }
                    finally
                    {
                        // ret.HasError decides how TransactionDestiny ends the transaction, so any
                        // error recorded above affects the outcome.
                        if (autoTran && transactionHasBeenCreated)
                            ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                    }
                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Forwards to the cache repository of the given context, passing the transaction name.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrencedAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.OrderDetailCouponCalculation.GetNextRefrencedAsync(token, tranName);
        }
    }
}
