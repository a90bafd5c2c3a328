/*
 * Represents one row of temporary barcode print data and provides a batch save for a master
 * document. SaveRangeAsync serializes callers with a static one-slot semaphore, then removes the
 * stored rows of the first item's MasterGuid and saves the full list. When no transaction name is
 * supplied, it begins its own transaction and in finally passes it to ClsCache.TransactionDestiny
 * with the accumulated error flag. A caller-supplied name means the caller owns the transaction.
 * Errors are written to WebErrorLog and recorded in the returned result instead of being thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class TempBarcodePrintBusiness : ITempBarcodePrint, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public Guid ProductGuid { get; set; }
        /// <summary>
        /// Nullable here, so a row may carry no tafsil.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid DetailGuid { get; set; }
        public string Barcode { get; set; }
        public string GuarantyCode { get; set; }
        public Document AsType { get; set; }
        public string MasterDescription { get; set; }
        public string DetailDescription { get; set; }
        public string TempDescription { get; set; }
        public DateTime MasterDate { get; set; }
        public DateTime? GuarantyStartDate { get; set; }
        public DateTime? GuarantyEndDate { get; set; }
        public string ContextGuid { get; set; }

        #region Constructor
        public TempBarcodePrintBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Save
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<TempBarcodePrintBusiness> lst, CancellationToken token = default, string tranName = "")
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();

                // A null or empty list gives back an empty result and does no database work.
                if (lst?.Any() != true)
                    return res;

                // An empty tranName means this method owns the transaction and names it with a
                // fresh Guid.
                bool autoTran = string.IsNullOrEmpty(tranName);

                if (autoTran)
                    tranName = Guid.NewGuid().ToString();

                bool transactionHasBeenCreated = false;

                // The semaphore wait is limited to 60000 ms and honours the token; the guard
                // object is disposed when this block ends.
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"{nameof(TempBarcodePrintBusiness)}/{nameof(SaveRangeAsync)}", 60000, token).ConfigureAwait(false))
                {
                    try
                    {
                        if (autoTran)
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false), ReturnedState.Successfull);

                        // A failed begin stops the method before the delete and the save.
                        if (res.HasError)
                            return res;

                        // Reached only after a successful begin, so finally will not try to end a
                        // transaction that does not exist.
                        transactionHasBeenCreated = true;

                        // Deletion is keyed on the first item's MasterGuid alone, so every item in
                        // lst should belong to that master.
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.TempBarcode.RemoveRangeAsync(lst.First().MasterGuid, token, tranName).ConfigureAwait(false), ReturnedState.Successfull);
                        if (res.HasError)
                            return res;

                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.TempBarcode.SaveRangeAsync(lst, token, tranName).ConfigureAwait(false), ReturnedState.Successfull);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        res.AddReturnedValue(ex);
                    }
                    finally
                    {
                        // Runs even after an early return or a caught exception. res.HasError
                        // carries the outcome of every earlier step into TransactionDestiny.
                        if (autoTran && transactionHasBeenCreated)
                            res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false), ReturnedState.Successfull);
                    }

                    return res;
                }
            }
        }
        #endregion

        #region Singletone DataBase Semaphore
        /// <summary>
        /// Static, so one save runs at a time across all instances and contexts in the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion
    }
}
