/*
 * Models a placement-to-order link and wraps its repository reads and writes in static helpers
 * that share one semaphore and manage transactions. Save and both remove paths follow the same
 * order. Each takes the guard and, when no tranName is given, begins a transaction named by a
 * fresh Guid. It then calls the cache repository and, in finally, settles that transaction with
 * the recorded error state. Failures go to WebErrorLog and into the returned ReturnedSaveFuncInfo
 * instead of propagating, and every await uses ConfigureAwait(false), so continuations do not
 * resume on a captured synchronization context.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BusinessLayer = PacketParser.BusinessLayer;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class PlacementOrderRelationBusiness : IPlacementOrderRelation, IHasContext
    {
        /// <summary>
        /// One slot shared by SaveRangeAsync and both RemoveRangeAsync overloads, for every
        /// instance and context in the process.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        public Guid PlacementGuid { get; set; }

        public Guid OrderGuid { get; set; }

        public string ContextGuid { get; set; }

        public PlacementOrderRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// No guard or transaction is taken here; either key may be null, and
        /// RemoveRangeAsync(orderGuid) passes a null placement to fetch all of one order's links.
        /// </summary>
        public static Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllAsync(string contextGuid, Guid? placementGuid, Guid? orderGuid, CancellationToken token = default, String tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.GetAllModelAsync(placementGuid, orderGuid, token, tranName);
        }

        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<PlacementOrderRelationBusiness> list, Boolean awaitOnSemaphore, CancellationToken token = default, String tranName = "")
        {
            var res = new BusinessLayer.ReturnedSaveFuncInfo();
            // A null or empty tranName makes this call own a new transaction; otherwise the
            // caller's name is passed through and the caller ends it.
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Stays false if the guard or the begin step throws, which keeps finally from settling
            // a transaction that may not exist.
            var trantionBeenCreate = false;
            try
            {
                // The using block closes before finally runs, so the guard is disposed before the
                // transaction is settled.
                using (var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore,nameof(PlacementOrderRelationBusiness) + "/" + nameof(SaveRangeAsync), 6000, token).ConfigureAwait(false))
                {
                    // Cancellation is only recorded in res; execution continues, and the resulting
                    // HasError value reaches TransactionDestiny.
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }
                    trantionBeenCreate = true;

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.SaveRangeAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                // Logged and stored, not rethrown: the caller learns of the failure only through
                // the returned info.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                {
                    // HasError is read after every step has added its result, so any earlier
                    // failure in this call feeds the settle step.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }
            return res;
        }

        /// <summary>
        /// Removes the given links under the same guard and transaction pattern as SaveRangeAsync.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, List<PlacementOrderRelationBusiness> list, Boolean awaitOnSemaphore, CancellationToken token = default, String tranName = "")
        {
            var res = new BusinessLayer.ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var trantionBeenCreate = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore,nameof(PlacementOrderRelationBusiness) + "/" + nameof(RemoveRangeAsync), 6000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }
                    trantionBeenCreate = true;

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.RemoveRangeAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }
            return res;
        }
        /// <summary>
        /// Removes every link of one order: it looks the links up first, then passes key-only
        /// objects to the repository.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid orderGuid, Boolean awaitOnSemaphore, CancellationToken token = default, String tranName = "")
        {
            var res = new BusinessLayer.ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var trantionBeenCreate = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore,nameof(PlacementOrderRelationBusiness) + "/" + nameof(RemoveRangeAsync), 6000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    }
                    trantionBeenCreate = true;

                    // The lookup runs under the same tranName as the removal that follows.
                    var relations = await GetAllAsync(contextGuid, null, orderGuid, token, tranName).ConfigureAwait(false);
                    // With no links there is nothing to remove; returning here still passes
                    // through finally, so an owned transaction is still settled.
                    if (relations == null || !relations.Any()) { return res; }

                    // Only OrderGuid and PlacementGuid are filled, the two keys this class holds;
                    // three links for the order yield three entries.
                    var list = new List<PlacementOrderRelationBusiness>();
                    foreach (var entity in relations)
                    {
                        list.Add(new PlacementOrderRelationBusiness(contextGuid) { ContextGuid = contextGuid, OrderGuid = orderGuid, PlacementGuid = entity.PlacementGuid });
                    }  

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.PlacementOrderRelation.RemoveRangeAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }
            return res;
        }
    }
}
