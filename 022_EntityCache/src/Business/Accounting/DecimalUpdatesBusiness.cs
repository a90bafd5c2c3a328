/*
 * Holds one timestamped price update for a decimal record, loads a record's updates from a
 * per-context cache repository, and saves updates one at a time under a shared lock. Loading walks
 * the updates in date order and sets each one's Tolerance to its change from the previous price.
 * Saving a range calls SaveAsync for each item. SaveAsync opens its own transaction only when no
 * transaction name is given, and settles it afterwards based on whether any error was collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business.Accounting
{
    public class DecimalUpdatesBusiness : IDecimalUpdates, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        public Guid DecimalGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; }
        public string DateSh { get { return Calendar.MiladiToCalture(DateM); } }
        /// <summary>
        /// No zero padding is applied, so a DateM of 09:05 reads "9:5".
        /// </summary>
        public string Time { get { return $"{DateM.Hour}:{DateM.Minute}"; } }
        public decimal Price { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Only CalculateTolerance sets this, so it stays 0 for updates not loaded through
        /// GetAllByDecimalGuidAsync.
        /// </summary>
        public decimal Tolerance { get; private set; }


        public DecimalUpdatesBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public static async Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(string contextGuid, Guid decimalGuid, bool? status, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                IEnumerable<DecimalUpdatesBusiness> list = await ClsCache.GetCache(contextGuid).CacheRepository.DecimalUpdatesRepository.GetAllByDecimalGuidAsync(decimalGuid, status, token, tranName);
                // Tolerances are computed over the updates sorted by DateM, but the list is
                // returned in the repository's order.
                CalculateTolerance(list.OrderBy(q => q.DateM), token);

                return list;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private static void CalculateTolerance(IEnumerable<DecimalUpdatesBusiness> list, CancellationToken token)
        {
            try
            {
                // On cancellation this returns quietly and every Tolerance stays 0.
                if (list == null || !list.Any() || token.IsCancellationRequested)
                    return;
                // Seeding with the first price makes the earliest update's Tolerance 0; prices
                // 100, 105, 103 give 0, 5, -2.
                decimal price = list.First().Price;
                foreach (var item in list)
                {
                    item.Tolerance = item.Price - price;
                    price = item.Price;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Static, with a count of 1, so only one save runs at a time across all instances and
        /// contexts.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<DecimalUpdatesBusiness> Lst, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Lst == null || !Lst.Any())
                    return ret;
                foreach (var item in Lst)
                {
                    // Items are saved in sequence. An exception stops the loop, leaves later items
                    // unsaved, and is recorded in ret.
                    ret.AddReturnedValue(await item.SaveAsync(token, true, tryCount, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty name means this call owns its transaction; a supplied name reuses the
            // caller's transaction and leaves it open.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "DecimalUpdateBusiness" + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // This is set even when the caller supplied the transaction, but the finally
                    // block also checks autoTran.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.DecimalUpdatesRepository.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
