/*
 * Records which tafsil used which discount coupon, and reads and saves these records through the
 * context's cache repository. SaveRangeAsync allows one save at a time across all instances
 * through a static semaphore. It opens and ends its own transaction only when the caller passes no
 * transaction name. Failures are collected into the returned ReturnedSaveFuncInfo instead of being
 * thrown.
 */
using EntityCache.Core;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountUsagesBusiness : ICouponDiscountUsages, IHasContext
    {
        public Guid TafsilGuid { get; set; }

        public Guid CouponGuid { get; set; }

        #region " Context "
        public string ContextGuid { get; set; }
        public CouponDiscountUsagesBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        #endregion

        internal static Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllAsync(string contexdGuid,Guid couponGuid,CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contexdGuid).CacheRepository.CouponDiscountUsages.GetAllAsync(couponGuid, token, tranName);
        }
        /// <summary>
        /// Static with a count of one, so one SaveRangeAsync runs at a time for every context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        internal static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<CouponDiscountUsagesBusiness> list, CancellationToken token,string tranName)
        {
            #region " res "
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            #endregion
            #region " Block "
            // An empty tranName means this method owns the transaction under a fresh Guid name. A
            // supplied name leaves opening and ending it to the caller.
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                 tranName = Guid.NewGuid().ToString();
            var trantionBeenCreate = false;
           #endregion
            try
            {
                // A null or empty list returns an empty result without taking the lock or opening
                // a transaction.
                if(list?.Any()!=true)
                {
                    return res;
                }
                // The guard holds the semaphore until the using block exits, which comes before
                // the finally block ends the transaction.
                using (var sad = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"{nameof(CouponDiscountUsagesBusiness)}/{nameof(SaveRangeAsync)}", 6000, token).ConfigureAwait(false))
                {
                    // A cancellation seen on the guard's token is recorded as an error in res.
                    if (sad.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();
                    #region " transaction?"
                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    #endregion
                    // Set even when the caller owns the transaction; the finally block also checks
                    // autotran, so only an owned transaction is ended.
                    trantionBeenCreate = true;
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscountUsages.SaveRangeAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and added to res rather than rethrown, so callers must
                // inspect res.HasError.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                #region " IDisposable transaction "
                // Ends the owned transaction, passing res.HasError so the outcome depends on
                // whether any error was recorded above.
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,
                       tranName, res.HasError, true, $"{nameof(SaveRangeAsync)}").ConfigureAwait(false));

                #endregion
            }
            return res;
        }
    }
}
