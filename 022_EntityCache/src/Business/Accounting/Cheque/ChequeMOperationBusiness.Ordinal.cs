using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Numbers the operations of one cheque in the order they happened (DateM, then DateSabt, then the
        /// ordinal they already had; operations with no ordinal go after those that have one at the same time).
        /// Only the list changes: the caller writes the ordinals. firstOrdinal: the number of the first
        /// operation (null: 1). addWarnings: an operation that had no ordinal is noted in the result.
        /// </summary>
        private static ReturnedSaveFuncInfo ComputeOrdinal(string contextGuid, List<ChequeMOperationBusiness> list,
            short? firstOrdinal = null, bool addWarnings = true)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (list == null || !list.Any())
                return ret;

            var ordered = list.OrderBy(q => q.DateM).ThenBy(q => q.DateSabt)
                .ThenBy(q => q.Ordinal > 0 ? 0 : 1).ThenBy(q => q.Ordinal).ToList();
            var ordinal = firstOrdinal ?? 1;
            foreach (var item in ordered)
            {
                if (item.Ordinal <= 0 && addWarnings)
                    ret.AddWarning($"ردیف {ordinal} به عملیات {item.NewStateForDisplay} چک داده شد", item.Guid.ToString());
                item.Ordinal = ordinal++;
            }

            return ret;
        }

        /// <summary>
        /// Mends the order of one cheque's operations where the chain of states breaks: each operation must
        /// start from the state the one before it ended in (OldState == previous NewState). Where it does not,
        /// a later operation that starts from that state is moved into its place; one move per pass, at most
        /// tryCount passes. The ordinals are then given again from the first one the list had. Only the list
        /// changes: the caller writes the ordinals. addWarnings: a break left unmended is noted in the result.
        /// </summary>
        private static ReturnedSaveFuncInfo ComputeOrdinalMoghayeratInStatus(string contextGuid,
            List<ChequeMOperationBusiness> list, short tryCount = 10, bool addWarnings = true)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (list == null || list.Count < 2)
                return ret;

            var ordered = list.OrderBy(q => q.Ordinal).ToList();
            var firstOrdinal = (short)Math.Max(1, (int)ordered[0].Ordinal);
            for (var pass = 0; pass < tryCount; pass++)
            {
                var moved = false;
                for (var i = 1; i < ordered.Count && !moved; i++)
                {
                    var expected = ordered[i - 1].NewState;
                    if ((ordered[i].OldState ?? ENUMCheck.None) == expected)
                        continue;

                    var j = ordered.FindIndex(i + 1, q => (q.OldState ?? ENUMCheck.None) == expected);
                    if (j < 0)
                        continue;

                    var item = ordered[j];
                    ordered.RemoveAt(j);
                    ordered.Insert(i, item);
                    moved = true;
                }

                if (!moved)
                    break;
            }

            for (var i = 0; i < ordered.Count; i++)
            {
                ordered[i].Ordinal = (short)(firstOrdinal + i);
                if (addWarnings && i > 0 && (ordered[i].OldState ?? ENUMCheck.None) != ordered[i - 1].NewState)
                    ret.AddWarning($"مغایرت در وضعیت عملیات چک: {ordered[i - 1].NewStateForDisplay} -> {ordered[i].OldStateForDispaly}",
                        ordered[i].Guid.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Writes to the database the ordinals of the operations in news that differ from the stored rows in
        /// olds (matched by Guid); operations with no stored row are left out. An empty tranName means this
        /// call owns the transaction.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> UpdateDataBaseOperationsAsync(string contextGuid,
            List<ChequeMOperationBusiness> olds, List<ChequeMOperationBusiness> news, CancellationToken token,
            string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var stored = (olds ?? new List<ChequeMOperationBusiness>()).GroupBy(q => q.Guid)
                .ToDictionary(q => q.Key, q => q.First().Ordinal);
            var tuples = (news ?? new List<ChequeMOperationBusiness>())
                .Where(q => stored.TryGetValue(q.Guid, out var ordinal) && ordinal != q.Ordinal)
                .Select(q => new Tuple<Guid, short>(q.Guid, q.Ordinal)).ToList();
            if (!tuples.Any())
                return ret;

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                if (!ret.HasError)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation
                        .UpdateDataBaseOperationsAsync(tuples, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
    }
}
