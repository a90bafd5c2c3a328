/*
 * Holds the print header of a document (name, phone, address, mobile), linked to that document by
 * AsGuid and AsType, and saves, removes and reads it through the context's cache repository. When
 * no transaction name is passed, each write method begins its own transaction and settles it in
 * finally. Whether errors were collected is passed to TransactionDestiny. When a name is passed,
 * the method joins that transaction and leaves it to the caller. Errors are logged and collected
 * into the returned ReturnedSaveFuncInfo rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System.Data.SqlClient;
using Ninject;
using PacketParser;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Contains a Row of SanadPrint table
    /// </summary>
    public class SanadPrintBusiness : ISanadPrint, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// The defaults give a new object its own guid and the current local time, so it can be
        /// saved as it is.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public ServerStatusForClient ServerStatus { get; set; }
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;
        public string Name { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string Mob { get; set; }
        public string ContextGuid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }

        /// <summary>
        /// Static, so this single-slot gate serializes SaveAsync across all instances and contexts
        /// in the process. The remove and range methods do not take it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region Constructors

        #region ConstructorsWithDependencyInjection

        public SanadPrintBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #endregion

        /// <summary>
        /// Passes the gate, the wait flag, a label, a 60000 limit and the token to GaurdAsync. If
        /// the guard's token is already cancelled, it returns before any transaction is begun.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true,
         short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran) tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "SandPrintBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                   
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Tells finally that a transaction may need settling. It stays false when the
                    // guard throws or cancellation returns early, so nothing is ended that was
                    // never begun.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISanaDPrint.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Settles only a transaction this call owns; one joined through tranName is left
                // to its caller.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Saves the items, each in the context it carries, in one transaction per context. A
        /// failed context is rolled back and its error returned.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<SanadPrintBusiness> list, CancellationToken cancellationToken = default, short tryCount = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null list counts as empty and null items are dropped. Items are grouped by
            // ContextGuid so each context's repository gets only its own rows. Example: contexts
            // A, A and B give two transactions, one saving two items in A and one saving a single
            // item in B.
            foreach (var group in System.Linq.Enumerable.GroupBy(System.Linq.Enumerable.Where(list ?? new SanadPrintBusiness[0], p => p != null), p => p.ContextGuid))
            {
                // Cancellation is checked only between groups. Groups already finished keep their
                // outcome, and their results are returned.
                if (cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var tranName = Guid.NewGuid().ToString();
                var part = new ReturnedSaveFuncInfo();
                try
                {
                    part.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Nothing is saved in a context whose transaction failed to begin.
                    if (!part.HasError)
                        part.AddReturnedValue(await ClsCache.GetCache(group.Key).CacheRepository.ISanaDPrint.SaveRangeAsync(System.Linq.Enumerable.ToList(group), tryCount, cancellationToken, tranName));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    part.AddReturnedValue(e);
                }
                finally
                {
                    // The group's transaction is settled even when beginning it failed, and the
                    // outcome follows that group's own errors.
                    part.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tranName, part.HasError, true));
                }
                // Merges the group's results into the overall result, so the caller sees an error
                // from any context.
                ret.AddReturnedValue(part);
            }
            return ret;
        }

        /// <summary>
        /// Uses the same owned-or-joined transaction pattern as SaveAsync, but without the gate. In
        /// the owned case it settles in finally wherever the failure happened.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran) tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
          
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Finds the print record by its document, then removes it by its own Guid. If no record
        /// exists, nothing is removed and no error is added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid asGuid, Document asType, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran) tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
         
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                var item = await ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.GetAsync(asGuid, asType, token, tranName);
                if (item != null) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.RemoveAsync(item.Guid, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Plain pass-through reads. A tranName lets them read inside a caller's open transaction.
        /// </summary>
        public static Task<SanadPrintBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.GetAsync(guid, token, tranName);
        }
        public static Task<SanadPrintBusiness> GetAsync(string contextGuid, Guid asGuid, Document asType, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISanaDPrint.GetAsync(asGuid, asType, token, tranName);
        }
    }
}
