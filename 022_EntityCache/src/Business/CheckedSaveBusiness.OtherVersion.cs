/*
 * Reads, deletes and saves checked-save rows for one context, with each call going through
 * ClsCache.GetCache(contextGuid), its GlobalDatabaseManager and its CacheRepository.CheckedSave
 * repository. Every write method takes an optional transaction name. When it is empty, the method
 * opens its own transaction under a fresh Guid name and, in its finally block, passes the name and
 * ret.HasError to ClsCache.TransactionDestiny. When a name is given, the caller owns the
 * transaction. Results, including caught exceptions, accumulate in a ReturnedSaveFuncInfo. The
 * first SaveRangeAsync replaces all rows for a report type and entity: it deletes them, then saves
 * each item, all inside one transaction.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business
{
    public class CheckedSaveBusiness : Serializable<CheckedSaveBusiness>, ICheckedSave
    {
        //------------------------------------------------------------------
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        //------------------------------------------------------------------
        public Guid Guid { get; set; }
        public Guid EntityGuid { get; set; }
        public Guid DetailGuid { get; set; }

        public bool IsDebit { get; set; }
        public checkedTablReportType ReportType { get; set; }
        /// <summary>
        /// Modified and DateM are stamped with the local time when the object is constructed, not
        /// when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;
        public string ContextGuid { get; set; }

        //------------------------------------------------------------------
        public CheckedSaveBusiness(string contextGuid)
        {
            // Other members read ContextGuid to find the cache, repository and transaction. An
            // instance cannot be saved correctly without it.
            ContextGuid = contextGuid;
        }
        //------------------------------------------------------------------
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2,
              short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty or null tranName means this call owns the transaction: it creates the name
            // here, begins the transaction, and settles it in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                // This overload deletes by report type, tafsil Guid and the d1 to d2 range. Its
                // tryCount parameter is not passed to the repository.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave
                    .DeleteAsync(reportType, TafsilGuid, d1, d2, token, tranName));
            }
            catch (Exception e)
            {
                // The exception is logged and then recorded in ret before the finally block reads
                // ret.HasError.
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // TransactionDestiny runs after both success and failure, and ret.HasError tells
                // it which case happened. A caller-owned transaction is left untouched.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

       
        /// <summary>
        /// This overload deletes every row for the report type and tafsil Guid, with no date or
        /// detail filter. SaveRangeAsync uses it to clear the existing rows before saving.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType, Guid TafsilGuid,
            short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave
                      .DeleteAsync(reportType, TafsilGuid, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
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
        /// This overload narrows the delete to one detail Guid. Unlike the other two, it forwards
        /// tryCount to the repository.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType, Guid tafsilGuid, Guid detailGuid,
         short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave
                    .DeleteAsync(reportType, tafsilGuid, detailGuid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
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

        //------------------------------------------------------------------
        public static Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(string contextGuid, bool? status, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // The cast picks the IRepository<CheckedSaveBusiness> GetAllAsync that filters only by
            // status, as opposed to the report-type overload below.
            return ((IRepository<CheckedSaveBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave).GetAllAsync(status, token, tranName);
        }
        //------------------------------------------------------------------
        public static Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(string contextGuid, checkedTablReportType reportType, Guid hesabGuid, bool? status = true,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // This query is filtered by report type and account Guid, and status defaults to true.
            // It takes no transaction of its own and simply returns the repository task.
            return ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.GetAllAsync(reportType, hesabGuid, status, token, tranName);
        }
        //------------------------------------------------------------------

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            // This flag stays false if the guard throws or the cancellation check returns early,
            // so finally does not try to settle a transaction that was never begun.
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard wraps the shared semaphore. Disposing it at the end of the using block
                // ends the guarded section.
                using (var db = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CheckedSavebusiness" + "/" + nameof(SaveAsync), 60000, token))
                {
                    // The early return still runs finally, but because transactionHasBeenCreated
                    // is false, no transaction work happens there.
                    if (db.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                    // This is set after the begin call returns, whether or not that call reported
                    // an error in ret. Only an exception thrown before this point leaves it false.
                    transactionHasBeenCreated = true;

                    // The object itself is passed to the repository together with tranName, so the
                    // save joins either the transaction opened above or the caller's transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CheckedSave.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        //------------------------------------------------------------------
       public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid,List<CheckedSaveBusiness> items,
            checkedTablReportType type, Guid entityGuid,
            CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true,  short tryCount = 10, string tranName = "")
       {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard label here is built from nameof(SaveAsync), so guard messages from
                // this method carry the same label as SaveAsync.
                using (var db = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CheckedSavebusiness" + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (db.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                    transactionHasBeenCreated = true;

                    // Passing tranName selects the delete-all overload and makes it join this
                    // transaction instead of opening its own. For example, type T and entity E
                    // removes every T row for E before the new items are written.
                    ret.AddReturnedValue(await DeleteAsync(contextGuid, type, entityGuid, tryCount, token, tranName));
                    if (ret.HasError) return ret;

                    // With null or empty items, the rows deleted above are not replaced. The call
                    // ends, and finally settles the transaction with no error, which clears the
                    // type and entity.
                    if (items == null || items.Count <= 0)
                        return ret;

                    // Each item saves with awaitOnSemaphore false because this method already
                    // holds the guard. Each item uses its own ContextGuid rather than the
                    // contextGuid argument.
                    foreach (var item in items)
                    {  //بدلیل خطای جدول اصلی ایجاد شده که خطا می دهد.
                        ret.AddReturnedValue(await item.SaveAsync(token, false, tryCount, tranName));
                        // The first failing item stops the loop. Finally then reports HasError, so
                        // the delete and the earlier saves share the failed transaction's outcome.
                        if (ret.HasError) return ret;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;

        }
        //------------------------------------------------------------------
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<CheckedSaveBusiness> items,
             CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // This overload takes no semaphore, deletes nothing and opens no transaction. It only
            // forwards each item to SaveAsync.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (items == null || items.Count <= 0)
                    return ret;

                // With an empty tranName, each item opens and settles its own transaction. A later
                // failure then does not undo earlier items, which have already gone through their
                // own TransactionDestiny calls.
                foreach (var item in items)
                {
                    //بدلیل خطای جدول اصلی ایجاد شده که خطا می دهد.
                    ret.AddReturnedValue(await item.SaveAsync(token, false, tryCount, tranName));
                    // The loop stops at the first error. The remaining items are not attempted,
                    // and ret carries that error back to the caller.
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            return ret;

        }
        //------------------------------------------------------------------
    }
}
