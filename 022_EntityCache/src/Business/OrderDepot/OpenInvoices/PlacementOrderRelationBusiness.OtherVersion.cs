/*
 * Links a placement to an order and offers static read, save and remove operations on those links
 * through the context's cache repository. Each write method takes one process-wide semaphore
 * through GaurdAsync and opens its own transaction when no tranName is given. It records every
 * step's outcome in a ReturnedSaveFuncInfo, then settles its own transaction in finally, passing
 * whether an error was recorded. A caller that supplies tranName gets that name passed through and
 * keeps the job of ending it. The order-based removal first reads the order's links, then removes
 * them as built key pairs.
 */
using EntityCache.Repository;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class PlacementOrderRelationBusiness : IPlacementOrderRelation, IHasContext
    {
        #region properties
        public Guid PlacementGuid { get; set; }
        public Guid OrderGuid { get; set; }
        #endregion

        #region interface impl.
        public string ContextGuid { get; set; }
        #endregion

        #region constructors
        public PlacementOrderRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region static methods & functions
        /// <summary>
        /// Either filter may be null; RemoveRangeAsync(orderGuid) calls this with placementGuid
        /// null to fetch every link of one order.
        /// </summary>
        public static Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllAsync(string contextGuid, Guid? placementGuid, Guid? orderGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.GetAllModelAsync(placementGuid, orderGuid, token, tranName);
        }

        /// <summary>
        /// Static with one slot, so every save and remove of this class, across all contexts and
        /// instances, shares the same gate.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<PlacementOrderRelationBusiness> list,
            bool awaitOnSemaphore,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction: it gets a fresh Guid name,
            // begins it, and later settles it itself.
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();

            // Becomes true only after the begin step returns, so if guarding or beginning throws,
            // finally does not try to settle a transaction.
            bool trantionBeenCreate = false;
            try
            {
                // The guard lives until the end of the try block, so it is disposed before finally
                // settles the transaction.
                using var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore, nameof(PlacementOrderRelationBusiness) + "/" + nameof(SaveRangeAsync), 6000, token);
                // A cancelled token is recorded as an error in res; the later steps still run, and
                // HasError makes the settle step see the failure.
                if (dis.Token.IsCancellationRequested)
                    res.AddErrorTokenIsCancelled("", "", nameof(SaveRangeAsync));
                if (autotran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                trantionBeenCreate = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.SaveRangeAsync(list, 1, token, tranName));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to res rather than thrown, so callers must
                // inspect the returned info.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs only for a transaction this call began; a caller-supplied tranName is left
                // for the caller to end.
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true, nameof(SaveRangeAsync)));
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, List<PlacementOrderRelationBusiness> list,
            bool awaitOnSemaphore,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();

            bool trantionBeenCreate = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore, nameof(PlacementOrderRelationBusiness) + "/" + nameof(RemoveRangeAsync), 6000, token);
                if (dis.Token.IsCancellationRequested)
                    res.AddErrorTokenIsCancelled("", "", nameof(RemoveRangeAsync));
                if (autotran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                trantionBeenCreate = true;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.RemoveRangeAsync(list, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true, nameof(RemoveRangeAsync)));
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid orderGuid,
            bool awaitOnSemaphore,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();

            bool trantionBeenCreate = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore, nameof(PlacementOrderRelationBusiness) + "/" + nameof(RemoveRangeAsync), 6000, token);
                if (dis.Token.IsCancellationRequested)
                    res.AddErrorTokenIsCancelled("", "", nameof(RemoveRangeAsync));
                if (autotran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                trantionBeenCreate = true;
                // Reads under the same tranName as the removal that follows.
                var relations = await GetAllAsync(contextGuid, null, orderGuid, token, tranName);
                // When the order has no links, res is returned as is; finally still runs, so an
                // auto-created transaction is settled even on this early exit.
                if (relations == null || !relations.Any())
                    return res;

                // Each removal entry carries only the order and placement keys; an order linked to
                // two placements yields two entries.
                var ret = new List<PlacementOrderRelationBusiness>();
                foreach (var rel in relations)
                {
                    ret.Add(new PlacementOrderRelationBusiness(contextGuid) { ContextGuid = contextGuid, OrderGuid = orderGuid, PlacementGuid = rel.PlacementGuid });
                }

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.RemoveRangeAsync(ret, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true, nameof(RemoveRangeAsync)));
            }

            return res;
        }
        #endregion
    }
}
