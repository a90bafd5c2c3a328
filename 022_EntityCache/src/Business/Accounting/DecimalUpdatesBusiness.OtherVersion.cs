/*
 * Records one price-history entry for the record identified by DecimalGuid and saves it through
 * the DecimalUpdatesRepository of the cache chosen by ContextGuid. SaveAsync guards on a static
 * one-slot semaphore, opens its own transaction when tranName is empty and collects errors rather
 * than throwing. SaveRangeAsync saves a list in order under one shared tranName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;

namespace EntityCache.Business.Accounting
{
    public class DecimalUpdatesBusiness : IDecimalUpdates
    {
        public Guid DecimalGuid { get; set; }
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; }
        public decimal Price { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string DateSh { get { return Calendar.MiladiToCalture(DateM); } }

        /// <summary>
        /// The hour and minute are not zero-padded, so 9:05 becomes "9:5".
        /// </summary>
        public string Time { get { return $"{DateM.Hour}:{DateM.Minute}"; } }
        public string ContextGuid { get; set; }

        public DecimalUpdatesBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// This semaphore is separate from the one in DecimalBusiness, so a history save started
        /// during a guarded DecimalBusiness save does not wait on the same semaphore.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public static Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(string contextGuid, Guid decimalGuid, bool? status,
            CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DecimalUpdatesRepository.GetAllByDecimalGuidAsync(decimalGuid, status, token, tranName);

        /// <summary>
        /// Saves items in order, and an error on one item does not stop the rest; with an empty
        /// tranName each item opens and finishes its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<DecimalUpdatesBusiness> Lst, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Lst == null || !Lst.Any())
                    return ret;

                foreach (var item in Lst)
                    ret.AddReturnedValue(await (item.SaveAsync(token, tryCount: tryCount, tranName: tranName)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "DecimalUpdateBusiness/" + nameof(SaveAsync), 60 * 1000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMs: 60 * 1000)));

                    // Set only after the begin step, so a cancelled return or a guard failure
                    // never finishes a transaction.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).CacheRepository.DecimalUpdatesRepository.SaveAsync(this, tryCount, token, tranName)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                // Only the transaction this call opened is finished here, with its outcome decided
                // by ret.HasError.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)));
            }

            return ret;
        }
    }
}
