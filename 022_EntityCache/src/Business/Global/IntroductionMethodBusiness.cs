/*
 * Reads and writes introduction-method records through the cached repository of the context each
 * object carries. GetAsync and GetAllAsync go straight to that repository. SaveRangeAsync splits
 * its items by ContextGuid and saves each group in its own transaction. SetSaveResultAsync records
 * a server response and opens its own transaction only when the caller passes no name. Errors and
 * cancellations caught in these save methods are added to a ReturnedSaveFuncInfo instead of being
 * thrown, and ClsCache.TransactionDestiny settles each transaction by whether that result has
 * errors.
 */
using EntityCache.Core.Repository.Global;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// A named way by which a customer came to know the business.
    /// </summary>
    public class IntroductionMethodBusiness : Serializable<IntroductionMethodBusiness>, IIntroductionMethod, IHasGuid, IHasContext, IDeliverableEntity
    {
        public IntroductionMethodBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Each new instance gets a fresh guid unless the caller overwrites it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        #endregion

        private static IIntroductionMethodRepository Repository(string contextGuid)
            => ClsCache.GetCache(contextGuid).CacheRepository.IntroductionMethod;

        /// <summary>
        /// An empty guid returns a completed task holding null and never reaches the repository.
        /// </summary>
        public static Task<IntroductionMethodBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? Task.FromResult((IntroductionMethodBusiness)null) : Repository(contextGuid).GetAsync(guid, token, tranName);

        /// <summary>
        /// The status filter is passed to the repository unchanged; its default is true.
        /// </summary>
        public static Task<IEnumerable<IntroductionMethodBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllAsync(status, token, tranName);

        /// <summary>
        /// Saves the items, each in the context it carries, in one transaction per context; the
        /// system is the one the items come from (a sync or a reset from the server keeps their
        /// server state). A failed context is rolled back and its error returned.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<IntroductionMethodBusiness> items, short tryCount = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null sequence is treated as empty and null items are skipped. Three items in
            // context A and one in B give two groups, so two transactions are begun.
            foreach (var group in (items ?? Enumerable.Empty<IntroductionMethodBusiness>()).Where(p => p != null).GroupBy(p => p.ContextGuid))
            {
                // Cancellation is checked only between groups. Groups already saved keep their
                // outcome, and the returned result carries the cancellation error.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // Each group gets its own fresh transaction name, so the groups commit or roll
                // back independently.
                var tranName = Guid.NewGuid().ToString();
                var part = new ReturnedSaveFuncInfo();
                try
                {
                    part.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tranName));
                    part.AddReturnedValue(await Repository(group.Key).SaveRangeAsync(group.ToList(), tryCount, token, tranName));
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded as an error but not logged.
                    part.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"system:{system}");
                    part.AddReturnedValue(ex);
                }
                finally
                {
                    // This runs even after an exception, so the group's transaction is always
                    // settled by part.HasError. The part is then merged into ret, and a failed
                    // group does not stop the later ones.
                    part.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tranName, part.HasError));
                }
                ret.AddReturnedValue(part);
            }
            return ret;
        }

        /// <summary>
        /// Stores the server's answer to the save of this method (its delivery and server state).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // A disposed object returns null rather than a result, so callers must check for null.
            if (IsDisposed)
                return null;
            // When the caller gives a transaction name, the caller owns that transaction, and it
            // is neither begun nor settled here.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await Repository(ContextGuid).SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only a transaction begun here is settled here, by whether ret has errors.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
