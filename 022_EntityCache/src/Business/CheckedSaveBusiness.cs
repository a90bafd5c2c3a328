/*
 * Stores and removes records that tie a report type and an entity Guid to a detail Guid with a
 * debit flag, all through the per-context cache repository that ClsCache.GetCache returns. Static
 * methods take the context explicitly, while SaveAsync uses the instance's own ContextGuid. Most
 * writes share one pattern: an empty tranName makes the method open its own named transaction and
 * close it through ClsCache.TransactionDestiny, while a given name joins the caller's transaction.
 * Exceptions are logged and folded into the returned ReturnedSaveFuncInfo instead of being
 * rethrown. SaveAsync and the replacing SaveRangeAsync serialize on one static semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System.Linq.Expressions;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;

namespace EntityCache.Business
{
    public class CheckedSaveBusiness : PacketParser.Entities.Serializable<CheckedSaveBusiness>, ICheckedSave, IHasContext
    {

        /// <summary>
        /// The context is fixed at construction so that SaveAsync can find the right cache without
        /// taking a parameter; the object initializers in the batch overloads set it again to the
        /// same value.
        /// </summary>
        public CheckedSaveBusiness(string contextGuid) : base()
        {

            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Static with one slot, so it is shared by every instance and every context in the
        /// process, not by each contextGuid. SaveAsync and the replacing SaveRangeAsync take it,
        /// which serializes those writes.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region " Property "

        public Guid Guid { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid DetailGuid { get; set; }

        public bool IsDebit { get; set; }

        public checkedTablReportType ReportType { get; set; }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Modified and DateM take the clock time when the object is created; the batch overloads
        /// set both again explicitly.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public DateTime DateM { get; set; } = DateTime.Now;

        #endregion


        #region " Static Method "
        /// <summary>
        /// Deletes by report type and entity, limited by the two dates, which go to the repository
        /// unchanged.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType,
            Guid TafsilGuid, DateTime d1, DateTime d2, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction, so it makes up a unique name
            // from a new Guid; a given name means the call joins the caller's transaction and
            // leaves its outcome to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // Failures are recorded in ret, not thrown, and ret.HasError then decides what
                // TransactionDestiny receives.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.DeleteAsync(reportType, TafsilGuid, d1, d2, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This only runs when the transaction was opened here, and TransactionDestiny gets
                // the error flag, so one call decides the outcome for begin, delete and any
                // recorded error.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Deletes every record for the report type and entity, with no date or detail filter; the
        /// replacing SaveRangeAsync uses this overload to clear before it inserts.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType,
            Guid TafsilGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.DeleteAsync(reportType, TafsilGuid, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Removes one detail under an entity, and unlike the other two overloads it forwards
        /// tryCount to the repository.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(string contextGuid, checkedTablReportType reportType,
            Guid tafsilGuid, Guid detailGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.DeleteAsync(reportType, tafsilGuid, detailGuid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;

        }

        /// <summary>
        /// Passes straight to the repository, with no transaction or semaphore; the nullable status
        /// goes through unchanged.
        /// </summary>
        public static Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(string contextGuid, bool? status, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// Reads the records for one report type and one account Guid, with status defaulting to
        /// true.
        /// </summary>
        public static Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(string contextGuid, checkedTablReportType reportType,
            Guid hesabGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CheckedSave.GetAllAsync(reportType, hesabGuid, status, token, tranName);
        }


        #endregion

        #region " Save "

        /// <summary>
        /// awaitOnSemaphore and the label, the 60000 timeout and the token all go to GaurdAsync;
        /// batch callers that already hold the semaphore pass false.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10
            , string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            // This flag keeps the finally block from closing a transaction that was never begun
            // when the guard throws or the cancellation check returns early.
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard's disposal at the end of the try releases whatever it acquired, and
                // that happens before the finally block finishes the transaction.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CheckedSavebusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    // Returning here still runs the finally block, but since
                    // transactionHasBeenCreated is false no TransactionDestiny call is made.
                    return ret.AddErrorTokenIsCancelled();
                }


                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // This is set even when joining a caller's transaction, which is harmless because
                // the finally check also requires autoTran.
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CheckedSave.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        #endregion

        #region " save range "


        /// <summary>
        /// Replaces the whole set for one report type and entity: it deletes all existing records,
        /// then saves the given items, all in one transaction under the semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<CheckedSaveBusiness> items, checkedTablReportType type, Guid entityGuid, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CheckedSavebusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                // tranName is never empty at this point, so the delete joins this transaction
                // instead of opening its own.
                ret.AddReturnedValue(await DeleteAsync(contextGuid, type, entityGuid, tryCount, token, tranName));
                if (ret.HasError) return ret;

                // A null or empty list still leaves the delete in place, so the set ends up
                // cleared.
                if (items == null || items.Count <= 0)
                    return ret;
                foreach (var item in items)
                {
                    // Each item joins the shared transaction and is told not to wait on the
                    // semaphore this call already holds; the first error stops the loop, and the
                    // finally block then passes HasError true.
                    ret.AddReturnedValue(await item.SaveAsync(token, false, tryCount, tranName));
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Saves the items one by one without clearing first, and takes neither the semaphore nor a
        /// transaction at this level. With an empty tranName each item opens and closes its own
        /// transaction, so items saved before an error stay saved; each item's own ContextGuid
        /// picks the cache.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<CheckedSaveBusiness> items,
            CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                if (items == null || items.Count <= 0)
                    return ret;
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await item.SaveAsync(token, false, tryCount, tranName));
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Syncs check marks from the account rows: a checked row with an AsGuid inserts a new
        /// record, an unchecked one deletes the matching record, and rows with no AsGuid are
        /// skipped. Errors are collected and the loop goes on, with each call in its own
        /// transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> items, checkedTablReportType type, Guid? tafsilGuid, CancellationToken token = default)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (items?.Any() != true)
                    return res;

                foreach (var item in items)
                {
                    if (item.AsGuid != null)
                    {
                        var guid = item.AsGuid.Value;
                        if (item.Ischecked)
                        {
                            var cs = new CheckedSaveBusiness(contextGuid)
                            {
                                ContextGuid = contextGuid,
                                Guid = Guid.NewGuid(),
                                Status = true,
                                DateM = DateTime.Now,
                                Modified = DateTime.Now,
                                ReportType = type,
                                EntityGuid = tafsilGuid ?? Guid.Empty,
                                DetailGuid = guid,
                                IsDebit = item.Debit > 0
                            };
                            // The defaults apply here, so each insert waits on the shared
                            // semaphore and runs in its own transaction.
                            res.AddReturnedValue(await cs.SaveAsync(token));
                        }
                        else
                            res.AddReturnedValue(await DeleteAsync(contextGuid, type, tafsilGuid ?? Guid.Empty, guid, 1, token));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Does the same sync for the tafsil rows, but DetailGuid is used directly, so every row
        /// leads to either an insert or a delete.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> items, checkedTablReportType type, Guid? tafsilGuid, CancellationToken token = default)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (items?.Any() != true)
                    return res;

                foreach (var item in items)
                {
                    var guid = item.DetailGuid;
                    if (item.IsChecked)
                    {
                        var cs = new CheckedSaveBusiness(contextGuid)
                        {
                            ContextGuid = contextGuid,
                            Guid = Guid.NewGuid(),
                            Status = true,
                            DateM = DateTime.Now,
                            Modified = DateTime.Now,
                            ReportType = type,
                            EntityGuid = tafsilGuid ?? Guid.Empty,
                            DetailGuid = guid,
                            IsDebit = item.Debit > 0
                        };
                        res.AddReturnedValue(await cs.SaveAsync(token));
                    }
                    else
                        res.AddReturnedValue(await DeleteAsync(contextGuid, type, tafsilGuid ?? Guid.Empty, guid, 1, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion
    }
}
