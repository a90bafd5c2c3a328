/*
 * Saves and removes product-to-group links, each with an ordinal, through the repository of the
 * cache chosen by the context Guid. SaveRangeAsync calls SaveAsync for each link in turn, and the
 * results are gathered into one ReturnedSaveFuncInfo. SaveAsync and RemoveRangeAsync share one
 * static semaphore, and each begins its own transaction when no transaction name is given.
 * Exceptions are logged and stored in the returned result rather than rethrown.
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
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using Serilog;

namespace EntityCache.Business.Accounting.Selection
{
    public partial class ProductGroupRelationBusiness : IProductGroupRelation, IHasContext
    {
        #region Constructor

        /// <summary>
        /// ContextGuid picks which cache SaveAsync uses.
        /// </summary>
        public ProductGroupRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #region Implementation of IHasContext

        public string ContextGuid { get; set; }

        #endregion


        #endregion
     

        #region Implementation of IProductGroupRelation

        public Guid ProductGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public short Ordinal { get; set; }

        #endregion

      

      


        #region Core Methods

        /// <summary>
        /// Either filter may be null; both are passed as they are to the repository.
        /// </summary>
        public static Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(string contextGuid, Guid? productGuid, Guid? groupGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository.GetAllAsync(productGuid, groupGuid, token, tranName);
        }

        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<ProductGroupRelationBusiness> list, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no error.
                if (list?.Any() != true) return ret;
                foreach (var o in list)
                {
                    // Items are saved one after another, and each acquires the semaphore on its
                    // own. With an empty tranName, every item runs in its own transaction, so one
                    // failure does not undo items already saved.
                    ret.AddReturnedValue(await o.SaveAsync(token, awaitOnSemaphore, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Shared by SaveAsync and RemoveRangeAsync across all instances of this class.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductGroupRelationBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return res.AddErrorTokenIsCancelled();
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));

                    transactionHasBeenCreated = true;
                    // The repository gets a fixed try count of 1, so a failed save is not retried
                    // here.
                    res.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.PrdGroupRelationRepository.SaveAsync(
                            this, 1, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The transaction is settled only when this call began it, with the collected
                // error state deciding what TransactionDestiny is told.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
            }
            return res;
        }

        /// <summary>
        /// Removes through the repository by productGuid alone, using contextGuid because no
        /// instance is involved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid productGuid, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductGroupRelationBusiness/RemoveRangeAsync", 60000, token))
                {
                    // Cancellation returns before a transaction begins, so finally does nothing.
                    if (dis.Token.IsCancellationRequested) return res.AddErrorTokenIsCancelled();
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));

                    transactionHasBeenCreated = true;
                    res.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.PrdGroupRelationRepository.RemoveRangeAsync(
                            productGuid, token, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }

        


        #endregion
    }
}
